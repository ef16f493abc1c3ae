/*
 * Carries one menu entry between client and service as a data-contract entity: id, parent id,
 * name, url path, help text and sort number. The name, url, help and sort setters first pass the
 * new value to ValidateProperty, which checks it against the property's attributes, so a rejected
 * value throws and the field keeps its old value. Id and ParentId store whatever they are given.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ServiceModel.DomainServices.Client;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace SyraTec.Silverlight.Frame.Client
{
    [DataContractAttribute()]
    public class MenuM : Entity
    {

        private Guid _Id;

        [DataMemberAttribute()]
        public Guid Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                this._Id = value;
            }
        }

        /// <summary>
        /// Public backing field, so assigning it directly bypasses the Required check in the
        /// MenuName setter.
        /// </summary>
        public string _MenuName;

        /// <summary>
        /// 菜单名称
        /// </summary>
        [Display(Name = "菜单名称"),Required(ErrorMessage = "不能为空"),DataMemberAttribute()]
        public string MenuName
        {
            get
            {
                return this._MenuName;
            }
            set
            {
                // A null or empty name fails Required and throws here, before the field is
                // written.
                this.ValidateProperty("MenuName", value);
                this._MenuName = value;
            }
        }
        private Guid _ParentId;

        [DataMemberAttribute()]
        public Guid ParentId
        {
            get
            {
                return this._ParentId;
            }
            set
            {
                this._ParentId = value;
            }
        }

        public string _Url;

        [DataMemberAttribute()]
        [Display(Name = "菜单路径"),Required(ErrorMessage = "不能为空")]
        public string Url
        {
            get
            {
                return this._Url;
            }
            set
            {
                this.ValidateProperty("Url", value);
                this._Url = value;
            }
        }

        public string _MenuDes;

        /// <summary>
        /// 菜单帮助
        /// </summary>
        [Display(Name = "菜单帮助"),DataMemberAttribute()]
        public string MenuDes
        {
            get
            {
                return this._MenuDes;
            }
            set
            {
                this.ValidateProperty("MenuDes", value);
                this._MenuDes = value;
            }
        }

        public int _OrderNum;

        /// <summary>
        /// 菜单序号
        /// </summary>
        [RegularExpression("[1-9][0-9]*",ErrorMessage="只能输入数字"),Display(Name = "菜单排序"),DataMemberAttribute()]
        public int OrderNum
        {
            get
            {
                return this._OrderNum;
            }
            set
            {
                // The pattern is matched against the whole number as text, so 7 and 120 pass,
                // while 0 and -3 fail because the first character must be a digit from 1 to 9.
                this.ValidateProperty("OrderNum", value);
                this._OrderNum = value;
            }
        }

    }
}
