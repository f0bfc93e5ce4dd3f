using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

// The add-in keeps its export lists and settings in statics, and its dialogs share one display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cablemanager.Tests
{
    /// <summary>Builds model files for the stand-in Revit, and runs a button's command on one as the runner does.</summary>
    internal static class Revit
    {
        internal static readonly string AddIn = typeof(global::Cablemanager.Cablemanager.ExportToCablemanager).Assembly.Location;
        internal static readonly string SharedParameterFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Cablemanager", "Support Files", "Cablemanager Shared Parameters 20210301.txt");

        internal static string Model(string text)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".model");
            File.WriteAllText(path, text);
            return path;
        }

        internal static Document Open(string path) => new Autodesk.Revit.ApplicationServices.Application().OpenDocumentFile(path);

        /// <summary>SharedParameter blocks that bind the shipped file's parameters to the given categories.</summary>
        internal static string Bound(string categories) => string.Concat(File.ReadAllLines(SharedParameterFile)
            .Select(l => l.Split('\t')).Where(c => c[0] == "PARAM")
            .Select(c => $"SharedParameter {c[1]}\n  name: {c[2]}\n  type: {c[3]}\n  categories: {categories}\n"));

        /// <summary>Runs the command with the given answers on standard input; returns its result and what it printed.</summary>
        internal static (Result Result, string Output) Run(string modelPath, string command, string input, params long[] selected)
        {
            var output = new StringWriter();
            var (oldOut, oldIn) = (Console.Out, Console.In);
            Console.SetOut(output);
            Console.SetIn(new StringReader(input));
            try
            {
                return (Runner.Program.Run(modelPath, AddIn, "Cablemanager.Cablemanager." + command, selected), output.ToString());
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
            }
        }
    }

    /// <summary>Plays the user's part in the add-in's Windows Forms dialogs: each step waits for its dialog to be
    /// the topmost one and acts on it. A step that never comes closes the dialogs and fails the test.</summary>
    internal sealed class User : IDisposable
    {
        private readonly Queue<(Func<Form, bool> Match, Action<Form> Act)> _steps = new Queue<(Func<Form, bool>, Action<Form>)>();
        private readonly Timer _timer = new Timer { Interval = 50 };
        private readonly DateTime _deadline = DateTime.Now.AddSeconds(30);
        private Exception _error;

        internal User()
        {
            _timer.Tick += Tick;
            _timer.Start();
        }

        internal User On<T>(Action<T> act) where T : Form
        {
            _steps.Enqueue((f => f is T, f => act((T)f)));
            return this;
        }

        /// <summary>Types the path into a file dialog's name box and clicks Open or Save; a null path clicks Cancel.</summary>
        internal User Choose(string path)
        {
            _steps.Enqueue((f => f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm", f =>
            {
                if (path != null) All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                All(f).OfType<Button>().First(b => path == null ? b.Text == "Cancel" : b.Text == "Open" || b.Text == "Save").PerformClick();
            }));
            return this;
        }

        internal static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => All(c).Prepend(c));

        /// <summary>Clicks the button with this text, as a user does: focus moves to it first.</summary>
        internal static void Click(Form form, string text)
        {
            var button = All(form).OfType<Button>().First(b => b.Text == text);
            form.ActiveControl = button;
            button.PerformClick();
        }

        /// <summary>A step runs from the dialog's message loop, not inside the tick, so that a dialog which it
        /// opens gets ticks of its own.</summary>
        private void Tick(object sender, EventArgs e)
        {
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            if (form == null || _steps.Count == 0) return;
            if (DateTime.Now > _deadline) Fail(new TimeoutException($"{_steps.Count} step(s) never came; \"{form.Text}\" was open."));
            else if (_steps.Peek().Match(form))
            {
                var act = _steps.Dequeue().Act;
                form.BeginInvoke((Action)(() =>
                {
                    try { act(form); }
                    catch (Exception ex) { Fail(ex); }
                }));
            }
        }

        private void Fail(Exception ex)
        {
            _error = _error ?? ex;
            _steps.Clear();
            foreach (var open in Application.OpenForms.Cast<Form>().ToList()) open.Close();
        }

        public void Dispose()
        {
            _timer.Dispose();
            if (_error != null) throw new Exception("The user's part failed", _error);
            Assert.Empty(_steps);
        }
    }
}
