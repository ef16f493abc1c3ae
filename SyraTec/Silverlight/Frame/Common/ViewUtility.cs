/*
 * Shared UI helpers: message boxes with a fixed caption, parsing an eight-hex-digit ARGB string
 * into a Color, creating pages by full type name through reflection with a per-name Type cache,
 * and a lazy walk over a visual tree. The methods are independent of each other, and the type
 * cache is used only by CreatePage.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using SyraTec.Silverlight.Frame.Client;
using System.Collections.Generic;

namespace SyraTec.Silverlight.Frame.Common
{
    /// <summary>
    /// 界面基本工具信息
    /// </summary>
    public static class ViewUtility
    {
        /// <summary>
        /// Caches Type lookups by full name so that repeated CreatePage calls skip
        /// assembly.GetType; entries are never removed.
        /// </summary>
        private static Dictionary<string, Type> typeDic = new Dictionary<string, Type>();

        /// <summary>
        /// 所有菜单管理对象
        /// </summary>
        public static List<MenuM> AllMenu;

        /// <summary>
        /// 弹出框提示
        /// </summary>
        /// <param name="msg">提示信息</param>
        public static void Alert(string msg)
        {
            MessageBox.Show(msg, "系统提示", MessageBoxButton.OK);
        }

        /// <summary>
        /// 弹出提示框，用于提示用户选择信息
        /// </summary>
        /// <param name="msg">提示信息</param>
        /// <returns>用户选择信息，可能是OK或Cancel</returns>
        public static MessageBoxResult Ask(string msg)
        {
            return MessageBox.Show(msg, "系统提示", MessageBoxButton.OKCancel);
        }

        /// <summary>
        /// 将字符串转换成颜色信息
        /// </summary>
        /// <param name="color">颜色字符串</param>
        /// <returns>颜色信息</returns>
        public static System.Windows.Media.Color ReturnColorFromString(string color)
        {
            // Expects at least eight hex digits in AARRGGBB order with no leading '#', e.g.
            // "FF336699" gives A=255, R=51, G=102, B=153; shorter input throws from Substring,
            // non-hex digits throw FormatException, and characters after the eighth are ignored.
            string AlphaStr = color.Substring(0, 2);
            string RStr = color.Substring(2, 2);
            string GStr = color.Substring(4, 2);
            string BStr = color.Substring(6, 2);
            byte AlphaValue = Convert.ToByte(AlphaStr, 16);
            byte RValue = Convert.ToByte(RStr, 16);
            byte GValue = Convert.ToByte(GStr, 16);
            byte BValue = Convert.ToByte(BStr, 16);
            return System.Windows.Media.Color.FromArgb(AlphaValue, RValue, GValue, BValue);
        }

        /// <summary>
        /// 创建界面实例
        /// </summary>
        /// <param name="typeStr">命名空间+名称</param>
        /// <returns>界面实例</returns>
        public static Control CreatePage(string typeStr)
        {
            // Only types in the assembly of the running Application's class are found; the type
            // needs a public parameterless constructor, and an instance that is not a Control
            // comes back as null.
            Assembly assembly = Application.Current.GetType().Assembly;
            if (!typeDic.ContainsKey(typeStr))
            {
                Type type = assembly.GetType(typeStr);
                typeDic.Add(typeStr,type);
            }
            return Activator.CreateInstance(typeDic[typeStr]) as Control;
        }

        public static IEnumerable<DependencyObject> GetVisuals(this DependencyObject root)
        {
            // Depth-first pre-order: each child is yielded before its descendants, the root itself
            // is never yielded, and nodes are produced lazily as the caller enumerates.
            int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(root, i);

                yield return child;

                foreach (var visual in child.GetVisuals())
                {
                    yield return visual;
                }
            }
        }
    }
}
