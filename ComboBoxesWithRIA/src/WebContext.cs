using System.ServiceModel.DomainServices.Client.ApplicationServices;

namespace ComboBoxesWithRIA
{
    // Contains application-specific behavior and extends the context object provided by the
    // ASP.NET authentication service. Use this class to set up additional application-specific
    // behavior that is associated with the ASP.NET authentication service
    public sealed class WebContext : WebContextBase
    {
        #region Constructor

        public WebContext()
        {
        }

        #endregion

        // Property that allows the DomainDataSource controls to access the WebContext.
        public new static WebContext Current
        {
            get
            {
                // The cast assumes the current context was created as this type; a different
                // WebContextBase instance makes the getter throw InvalidCastException.
                return (WebContext)WebContextBase.Current;
            }
        }
    }
}
