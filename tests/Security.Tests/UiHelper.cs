/*
 * Polls the open forms every 50 ms and closes each message box, recording its text in Texts, so a
 * modal call made by a test returns by itself. The Windows Forms timer ticks only through a
 * message loop on the thread that created it, which the modal box's own loop supplies. Test
 * parallelization is off for the whole assembly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>
    /// Closes the message boxes and dialogs that the code under test opens, and records their
    /// texts, so that a modal call returns instead of waiting for a person.
    /// </summary>
    public sealed class UiHelper : IDisposable
    {
        private readonly Timer timer = new Timer();
        public readonly List<string> Texts = new List<string>();

        public UiHelper()
        {
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                // Copies the list first, because closing a form changes Application.OpenForms
                // while it is being enumerated.
                foreach (Form form in new List<Form>(EnumerateForms()))
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        Texts.Add(MessageText(form));
                        form.Close();
                    }
                }
            };
            timer.Start();
        }

        private static IEnumerable<Form> EnumerateForms()
        {
            foreach (Form form in Application.OpenForms)
            {
                yield return form;
            }
        }

        private static string MessageText(Form form)
        {
            System.Reflection.FieldInfo field = form.GetType().GetField("msgbox_text",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Falls back to the window caption when the box type has no such field.
            return field != null ? (string)field.GetValue(form) : form.Text;
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
