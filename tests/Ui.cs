using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The forms share one display and one message loop: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Caldafen.Tests
{
    /// <summary>
    /// Reaches a form's private controls and handlers, and answers the modal dialogs they open.
    /// </summary>
    static class Ui
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, all);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            MethodInfo method = owner.GetType().GetMethods(all).First(m => m.Name == name && m.GetParameters().Length == args.Length);
            try
            {
                return method.Invoke(owner, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Calls a click-like handler with no sender.
        /// </summary>
        public static void Click(object owner, string handler)
        {
            Call(owner, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// The text a dialog shows: a message box's message, else the form's title.
        /// </summary>
        public static string TextOf(Form form)
        {
            FieldInfo message = form.GetType().GetField("msgbox_text", all);
            return message != null ? (string)message.GetValue(form) : form.Text;
        }

        /// <summary>
        /// Runs the action; each form that opens meanwhile is handed to answer, which must close
        /// it (by default it is closed with Cancel, or OK for a message box). Returns the texts
        /// of the forms in the order they opened.
        /// </summary>
        public static List<string> Modal(Action action, Action<Form> answer = null)
        {
            HashSet<Form> known = new HashSet<Form>(System.Windows.Forms.Application.OpenForms.Cast<Form>());
            List<string> texts = new List<string>();
            Exception failure = null;
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (known.Contains(form) || !form.Visible || !form.Modal)
                            continue;
                        known.Add(form);
                        texts.Add(TextOf(form));
                        try
                        {
                            if (answer != null)
                                answer(form);
                            else
                                form.DialogResult = form.GetType().Name == "MessageBoxForm" ? DialogResult.OK : DialogResult.Cancel;
                        }
                        catch (Exception e)
                        {
                            failure = failure ?? e;
                            form.DialogResult = DialogResult.Cancel;
                        }
                    }
                };
                timer.Start();
                action();
            }
            if (failure != null)
                throw failure;
            return texts;
        }

        public static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T inner in Find<T>(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// Answers a file dialog with the path.
        /// </summary>
        public static void ChooseFile(Form dialog, string path)
        {
            Find<ComboBox>(dialog).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            Find<Button>(dialog).First(b => b.Text.Contains("Open") || b.Text.Contains("Save")).PerformClick();
        }

        /// <summary>
        /// Lets the message loop run until the condition holds, five seconds at the most.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Runs the print action, pressing OK in the print dialog, and waits for the default
        /// printer (cups-pdf, as .ci/run sets it up) to write the new PDF into ~/PDF; returns its
        /// path.
        /// </summary>
        public static string Printed(Action print)
        {
            int before = PdfCount();
            Modal(print, f => Find<Button>(f).First(b => b.Text.Contains("OK") || b.Text.Contains("Print")).PerformClick());
            DateTime end = DateTime.Now.AddSeconds(30);
            while (PdfCount() == before && DateTime.Now < end)
                System.Threading.Thread.Sleep(200);
            string[] pdfs = Directory.GetFiles(pdfFolder, "*.pdf");
            Assert.Equal(before + 1, pdfs.Length);
            // The file is whole once its end marker is written.
            string pdf = pdfs.OrderBy(File.GetLastWriteTime).Last();
            WaitFor(() => File.ReadAllText(pdf).Contains("%%EOF"));
            return pdf;
        }

        static readonly string pdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

        /// <summary>
        /// The PDFs that the printer has written so far.
        /// </summary>
        public static int PdfCount()
        {
            return Directory.Exists(pdfFolder) ? Directory.GetFiles(pdfFolder, "*.pdf").Length : 0;
        }

        /// <summary>
        /// The top left of a print preview dialog's pages as its control draws them at 100 %.
        /// </summary>
        public static Bitmap PreviewShot(Form dialog)
        {
            PrintPreviewControl preview = Find<PrintPreviewControl>(dialog).First();
            preview.Zoom = 1;
            Bitmap shot = new Bitmap(preview.Width, preview.Height);
            preview.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
            return shot;
        }

        public static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "caldafen-" + Guid.NewGuid().ToString("N") + extension);
        }
    }
}
