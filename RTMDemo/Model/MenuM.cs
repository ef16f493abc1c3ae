/*
 * Holds one Menu row; MenuDA fills each property from its column and binds each back as a
 * parameter of the same name.
 */
using System;

namespace RTMDemo.Model
{
    /// <summary>
    /// 菜单：与客户端的 MenuM 字段一一对应
    /// </summary>
    public class MenuM
    {
        public Guid Id { get; set; }
        public Guid ParentId { get; set; }
        public string MenuName { get; set; }
        public string Url { get; set; }
        public string MenuDes { get; set; }
        public int OrderNum { get; set; }
    }
}
