using Refit;

namespace Refit.Implementation
{
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::Welnoro.Common.UsersRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal static class Generated
    {
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::Welnoro.Common.UsersRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class WelnoroCommonUsersRefitILKKOrganisationsController
            : global::Welnoro.Common.Users.Refit.ILKKOrganisationsController
        {
            /// <inheritdoc />
            public global::System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            /// <inheritdoc />
            public WelnoroCommonUsersRefitILKKOrganisationsController(global::System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public global::System.Threading.Tasks.Task<global::System.Collections.Generic.IReadOnlyCollection<global::System.Guid>> GetIdsByLKKIds(global::System.Collections.Generic.IReadOnlyCollection<string> lkkIds)
            {
                var arguments = new object[] { lkkIds };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetIdsByLKKIds", new global::System.Type[] { typeof(global::System.Collections.Generic.IReadOnlyCollection<string>) });
                return (global::System.Threading.Tasks.Task<global::System.Collections.Generic.IReadOnlyCollection<global::System.Guid>>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::System.Collections.Generic.IReadOnlyCollection<global::System.Guid>> global::Welnoro.Common.Users.Refit.ILKKOrganisationsController.GetIdsByLKKIds(global::System.Collections.Generic.IReadOnlyCollection<string> lkkIds)
            {
                var arguments = new object[] { lkkIds };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetIdsByLKKIds", new global::System.Type[] { typeof(global::System.Collections.Generic.IReadOnlyCollection<string>) });
                return (global::System.Threading.Tasks.Task<global::System.Collections.Generic.IReadOnlyCollection<global::System.Guid>>)func(Client, arguments);
            }
        }
    }
}
