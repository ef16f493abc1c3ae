/*
 * Sends a list of strings to the remote testService through two calls that differ only in method
 * name and expected result type, List<int> or List<char>. Each call uses a fresh ServiceInvoker,
 * and every reply is relayed through the one Completed event, which must have a subscriber.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SyraTec.Silverlight.Frame.Client;
using SyraTec.Silverlight.Frame.Common;
using RTMDemo.Frame;

namespace SyraTec.Silverlight.Frame.Client
{
    public class testService
    {
        public event ServiceEventHandler Completed;
        public void mytestService(List<string> arr)
        {
            ServiceInvoker si = new ServiceInvoker();
            si.Completed += new ServiceEventHandler(si_Completed);
            si.PrepareInvoke("testService", "mytestService", typeof(List<int>), arr);

            si.InvokeService();
        }
        public void mytestServiceaaa(List<string> arr)
        {
            ServiceInvoker si = new ServiceInvoker();
            si.Completed += new ServiceEventHandler(si_Completed);
            si.PrepareInvoke("testService", "mytestServiceaaa", typeof(List<char>), arr);

            si.InvokeService();
        }


        private void si_Completed(object sender, ServiceEventArgs e)
        {
            Completed(sender, e);
        }
    }
}
