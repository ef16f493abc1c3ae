/*
 * Reads and writes rows of the Menu table in SQLite over one connection, which the constructor
 * opens and Dispose releases. The constructor runs the embedded schema script before any other
 * command; GetAllMenu, AddMenu, UpdateMenu and DelMenu then each issue one command on that
 * connection. The insert and the update share Execute, which binds all six columns by name, and
 * Guids are stored and matched as their ToString() text.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Mono.Data.Sqlite;
using RTMDemo.Model;

namespace RTMDemo.DataAccess
{
    /// <summary>
    /// 菜单表的读写，数据库文件来自 Web.config 的连接字符串 MenuDB
    /// </summary>
    public class MenuDA : IDisposable
    {
        //表结构随程序集发布，每个进程只读取一次
        private static readonly string Schema = new StreamReader(typeof(MenuDA).Assembly.GetManifestResourceStream("RTMDemo.DataAccess.Menu.sql")).ReadToEnd();

        /// <summary>
        /// Every command of this instance shares this connection, and no method reopens it, so
        /// calls after Dispose cannot use it.
        /// </summary>
        private SqliteConnection conn;

        public MenuDA()
        {
            // If Web.config has no MenuDB entry, the indexer returns null, and this line throws
            // NullReferenceException before a connection exists.
            conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["MenuDB"].ConnectionString);
            conn.Open();
            //新数据库时建表
            using (SqliteCommand cmd = new SqliteCommand(Schema, conn))
            {
                // This runs on every construction, so the script runs against existing databases
                // as well as new ones.
                cmd.ExecuteNonQuery();
            }
        }

        public List<MenuM> GetAllMenu()
        {
            List<MenuM> menus = new List<MenuM>();
            // There is no ORDER BY, so rows come in whatever order SQLite returns, and OrderNum is
            // only read, not applied; an empty table gives an empty list.
            using (SqliteCommand cmd = new SqliteCommand("SELECT Id, ParentId, MenuName, Url, MenuDes, OrderNum FROM Menu", conn))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Id, ParentId and OrderNum must be non-null, and both Guid columns must
                    // parse, or reading throws; only the three text columns may be NULL.
                    menus.Add(new MenuM
                    {
                        Id = new Guid(reader.GetString(0)),
                        ParentId = new Guid(reader.GetString(1)),
                        MenuName = reader.IsDBNull(2) ? null : reader.GetString(2),
                        Url = reader.IsDBNull(3) ? null : reader.GetString(3),
                        MenuDes = reader.IsDBNull(4) ? null : reader.GetString(4),
                        OrderNum = reader.GetInt32(5)
                    });
                }
            }
            return menus;
        }

        public void AddMenu(MenuM m)
        {
            Execute("INSERT INTO Menu (Id, ParentId, MenuName, Url, MenuDes, OrderNum) VALUES (@Id, @ParentId, @MenuName, @Url, @MenuDes, @OrderNum)", m);
        }

        public void UpdateMenu(MenuM m)
        {
            // An Id with no matching row updates nothing and raises no error.
            Execute("UPDATE Menu SET ParentId = @ParentId, MenuName = @MenuName, Url = @Url, MenuDes = @MenuDes, OrderNum = @OrderNum WHERE Id = @Id", m);
        }

        public void DelMenu(Guid Id)
        {
            using (SqliteCommand cmd = new SqliteCommand("DELETE FROM Menu WHERE Id = @Id", conn))
            {
                cmd.Parameters.AddWithValue("@Id", Id.ToString());
                cmd.ExecuteNonQuery();
            }
        }

        private void Execute(string sql, MenuM m)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                cmd.Parameters.AddWithValue("@Id", m.Id.ToString());
                cmd.Parameters.AddWithValue("@ParentId", m.ParentId.ToString());
                cmd.Parameters.AddWithValue("@MenuName", m.MenuName);
                cmd.Parameters.AddWithValue("@Url", m.Url);
                cmd.Parameters.AddWithValue("@MenuDes", m.MenuDes);
                cmd.Parameters.AddWithValue("@OrderNum", m.OrderNum);
                cmd.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            conn.Dispose();
        }
    }
}
