using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using eShiksha.CLASSES;

namespace eShiksha.Tests
{
    /// <summary>Closes message boxes as they open (its Timer ticks inside their modal loop) and keeps their text.</summary>
    public sealed class MessageBoxes : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        readonly Timer timer = new Timer { Interval = 30 };
        static readonly FieldInfo TextField = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic)
            .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);

        public MessageBoxes()
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => TextField.DeclaringType.IsInstanceOfType(f)).ToList())
                {
                    Texts.Add((string)TextField.GetValue(box));
                    box.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
        }

        public void Dispose() => timer.Dispose();
    }

    public static class App
    {
        /// <summary>
        /// Runs the program's own Main; once its window is up, drive() works it as a user would.
        /// When drive() leaves the window open, it is closed. Returns the message boxes shown.
        /// </summary>
        public static MessageBoxes Run(Action<frmSoftwareUpdate> drive)
        {
            var boxes = new MessageBoxes();
            clsGlobalVariables.SoftwareUpdate = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = clsGlobalVariables.SoftwareUpdate;
                if (form == null || !form.Visible) return;
                timer.Stop();
                drive(form);
                if (!form.IsDisposed) form.Close();
            };
            timer.Start();
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            boxes.Dispose();
            return boxes;
        }

        /// <summary>Runs an action inside a message loop, as the program does, so that its Application.Exit ends only that loop.</summary>
        public static MessageBoxes InLoop(Action action)
        {
            var boxes = new MessageBoxes();
            var timer = new Timer { Interval = 10 };
            timer.Tick += (s, e) => { timer.Stop(); action(); };
            timer.Start();
            Application.Run(new Form());
            boxes.Dispose();
            return boxes;
        }

        /// <summary>Awaits a call inside a message loop, so its continuations and message boxes run on this thread.</summary>
        public static T Await<T>(Func<System.Threading.Tasks.Task<T>> call, out MessageBoxes boxes)
        {
            T result = default(T);
            boxes = InLoop(async () => { result = await call(); Application.ExitThread(); });
            return result;
        }

        /// <summary>A button of the window, then the password panel and OK.</summary>
        public static void Click(frmSoftwareUpdate form, Button button, string password)
        {
            button.PerformClick();
            form.Controls.Find("txtSecondPassword", true)[0].Text = password;
            ((Button)form.Controls.Find("btnOkPassword", true)[0]).PerformClick();
        }
    }

    /// <summary>Databases on the SQL Server stand-in, made from Schema.sql by its create-database script.</summary>
    public static class Db
    {
        static readonly string Root = FindRoot();

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) dir = dir.Parent;
            return dir.FullName;
        }

        public static void Create(string name) => Script("stubs/SqlServer/createdb.sh", name);

        /// <summary>Runs a script of the repository, as bash SCRIPT ARGUMENT.</summary>
        public static void Script(string script, string argument = "")
        {
            SqlConnection.ClearAllPools();
            var start = new ProcessStartInfo("bash", "\"" + Path.Combine(Root, script) + "\" \"" + argument + "\"")
            { UseShellExecute = false, RedirectStandardError = true };
            using (var p = Process.Start(start))
            {
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception(script + " " + argument + ": " + error);
            }
        }

        public static void Drop(string name)
        {
            SqlConnection.ClearAllPools();
            Run("postgres", "DROP DATABASE IF EXISTS \"" + name + "\" WITH (FORCE)");
        }

        public static void Settings()
        {
            clsGlobalVariables.ServerName = "127.0.0.1,1433";
            clsGlobalVariables.ServerUserName = "sa";
            clsGlobalVariables.ServerPassword = "sa";
            clsGlobalVariables.BackendDatabase = "SQL";
        }

        static SqlConnection Open(string database)
        {
            var con = new SqlConnection("Data Source=127.0.0.1,1433;Initial Catalog=" + database + ";User ID=sa;Password=sa");
            con.Open();
            return con;
        }

        public static void Run(string database, string sql)
        {
            using (var con = Open(database))
            using (var cmd = new SqlCommand(sql, con))
                cmd.ExecuteNonQuery();
        }

        public static DataTable Query(string database, string sql)
        {
            var table = new DataTable();
            using (var con = Open(database))
            using (var adapter = new SqlDataAdapter(sql, con))
                adapter.Fill(table);
            return table;
        }

        public static object Scalar(string database, string sql) => Query(database, sql).Rows[0][0];
    }
}
