/*
 * Declares the callback signature used for service completion events.
 */
using System.Linq.Expressions;
namespace RTMDemo.Frame
{
    public delegate void ServiceEventHandler(object sender, ServiceEventArgs e);
}
