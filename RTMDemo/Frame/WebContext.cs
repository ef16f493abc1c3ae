/*
 * Exposes the domain services client's shared current context as this typed subclass, so callers
 * need no cast.
 */
namespace RTMDemo.Frame
{
    
    
    public sealed class WebContext : global::System.ServiceModel.DomainServices.Client.ApplicationServices.WebContextBase
    {
        
        public WebContext()
        {
        }
        
        /// <summary>
        /// The current WebContext.
        /// </summary>
        new public static RTMDemo.Frame.WebContext Current
        {
            get
            {
                // A null base Current stays null; a base instance of another type throws
                // InvalidCastException.
                return ((RTMDemo.Frame.WebContext)(global::System.ServiceModel.DomainServices.Client.ApplicationServices.WebContextBase.Current));
            }
        }
    }
}
