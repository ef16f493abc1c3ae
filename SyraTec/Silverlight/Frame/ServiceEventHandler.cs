/*
 * Callback signature for service-call completion, used by ServiceInvoker and its wrappers.
 */
using RTMDemo.Frame;

namespace SyraTec.Silverlight.Frame
{
    public delegate void ServiceEventHandler(object sender, ServiceEventArgs e);
}
