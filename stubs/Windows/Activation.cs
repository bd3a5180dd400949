// Stand-in for the Windows runtime's activation API. The process is never activated by Windows
// here, so there are no activation arguments.
namespace Windows.ApplicationModel.Activation
{
    /// <summary>How the application was activated.</summary>
    public enum ActivationKind
    {
        Launch,
        Protocol,
    }

    /// <summary>Arguments of an activation.</summary>
    public interface IActivatedEventArgs
    {
        ActivationKind Kind { get; }
    }

    /// <summary>Arguments of an activation through a URI scheme.</summary>
    public interface ProtocolActivatedEventArgs : IActivatedEventArgs
    {
        System.Uri Uri { get; }
    }
}

namespace Windows.ApplicationModel
{
    using Windows.ApplicationModel.Activation;

    /// <summary>The running application instance.</summary>
    public static class AppInstance
    {
        /// <summary>Null: the process was not activated by Windows.</summary>
        public static IActivatedEventArgs GetActivatedEventArgs()
        {
            return null;
        }
    }
}
