/*
 * Exposes menu read, add, update and delete operations by giving each call a fresh MenuDA inside a
 * using block, so the data-access object is disposed after every call, even when that call throws.
 */
using System;
using System.Collections.Generic;
using RTMDemo.DataAccess;
using RTMDemo.Model;
namespace RTMDemo.Host.WCF
{
    public class MenuService
    {
        public List<MenuM> GetAllMenu()
        {
            using (MenuDA da=new MenuDA())
            {
                return da.GetAllMenu();
            }
        }
        public  void DelMenu(Guid Id) {
            using (MenuDA da = new MenuDA())
            {
                da.DelMenu(Id);
            }
        }
        public  void AddMenu(MenuM m) {
            using (MenuDA da = new MenuDA())
            {
                da.AddMenu(m);
            }
        }
        public void UpdateMenu(MenuM m) {
            using (MenuDA da=new MenuDA())
            { 
                da.UpdateMenu(m);
            }
        }
 
    }
}
