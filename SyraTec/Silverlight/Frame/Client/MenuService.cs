/*
 * Client-side calls to the remote MenuService for listing, adding, updating and deleting menu
 * entries. Each method builds its own ServiceInvoker and hooks its Completed to si_Completed. It
 * then names the service, the method, the expected result type and the arguments in PrepareInvoke,
 * and starts the call. Only GetAllMenu names a result type, List<MenuM>, while the others pass
 * null. Every reply, whichever call made it, is passed on through this class's single Completed
 * event.
 */
using System;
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
    public class MenuService
    {
        public event ServiceEventHandler Completed;
        public void GetAllMenu()
        {
            ServiceInvoker si = new ServiceInvoker();
            si.Completed += new ServiceEventHandler(si_Completed);
            si.PrepareInvoke("MenuService", "GetAllMenu", typeof(List<MenuM>));

            si.InvokeService();
        }
        public void DelMenu(Guid Id)
        {
            ServiceInvoker si = new ServiceInvoker();
            si.Completed += new ServiceEventHandler(si_Completed);
            si.PrepareInvoke("MenuService", "DelMenu", null, Id);

            si.InvokeService();
        }
        public void AddMenu(MenuM m)
        {
            ServiceInvoker si = new ServiceInvoker();
            si.Completed += new ServiceEventHandler(si_Completed);
            si.PrepareInvoke("MenuService", "AddMenu", null, m);

            si.InvokeService();
        }
        public void UpdateMenu(MenuM m)
        {
            ServiceInvoker si = new ServiceInvoker();
            si.Completed += new ServiceEventHandler(si_Completed);
            si.PrepareInvoke("MenuService", "UpdateMenu", null, m);

            si.InvokeService();
        }

        private void si_Completed(object sender, ServiceEventArgs e)
        {
            // Raised with no null check, so a caller must subscribe to Completed before starting
            // any call.
            Completed(sender, e);
        }
    }
}
