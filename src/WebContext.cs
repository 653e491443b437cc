using System.ServiceModel.DomainServices.Client.ApplicationServices;
using System.Windows;
using System.Windows.Controls;

namespace Bricks.Silverlight
{
    /// <summary>
    /// Provides Silverlight applications with the relevant context about the web application
    /// that is hosting them, and optional access to the application's authentication system.
    /// </summary>
    public sealed class WebContext : WebContextBase
    {
        public WebContext()
            : base()
        {
        }

        /// <summary>
        /// Gets the current <see cref="WebContext"/> instance.
        /// </summary>
        public static new WebContext Current
        {
            // Returns the base Current cast to this type; throws InvalidCastException if the
            // current context is some other WebContextBase.
            get { return (WebContext)WebContextBase.Current; }
        }
    }
}
