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
            using (MenuDA m=new MenuDA())
            {
                List<MenuM> menuAll= m.GetAllMenu();

                return menuAll;
            }
        }
        public  void DelMenu(Guid Id) {
            using (MenuDA m = new MenuDA())
            {
                m.DelMenu(Id);
            }
        }
        public  void AddMenu(MenuM m) {
            using (MenuDA menu = new MenuDA())
            {
                menu.AddMenu(m);
            }
        }
        public void UpdateMenu(MenuM m) {
            using (MenuDA menu=new MenuDA())
            { 
                menu.UpdateMenu(m);
            }
        }
 
    }
}
