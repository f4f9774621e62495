using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AutoCAD_ActiveX;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // webcad writes its picture by a name relative to the working directory: each test class works
    // in a folder of its own. SADIX opens its database beside its assembly, made anew from the schema.
    public abstract class Folder : IDisposable
    {
        private readonly string previous = Directory.GetCurrentDirectory();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sadix-" + Guid.NewGuid().ToString("N"));
        private static readonly string Database = Path.Combine(Path.GetDirectoryName(typeof(SADIX).Assembly.Location), "acadb.db");
        protected readonly SADIX Control;

        protected Folder()
        {
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "acadb.sql"));
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            File.Delete(Database);
            Control = new SADIX();
            Control.SetSqldata(schema);
        }

        // Calls the control while a timer closes the message boxes that webcad shows.
        protected static string Answer(Func<object> call)
        {
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        form.Close();
                };
                timer.Start();
                return (string)call();
            }
        }

        public virtual void Dispose()
        {
            Control.Dispose();
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(folder, true);
            File.Delete(Database);
        }
    }
}
