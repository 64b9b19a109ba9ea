using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace MessageExport.Tests.Dialogs
{
    /// <summary>
    /// Drives the dialogs as a user would. All window code runs on one UI thread, and each modal
    /// window that opens is handed, in order, to the answers queued with Answer. A window nobody
    /// expected is closed and fails the run.
    /// </summary>
    static class Ui
    {
        static readonly Queue<Action<Form>> _answers = new Queue<Action<Form>>();
        static readonly HashSet<Form> _seen = new HashSet<Form>();
        static readonly List<string> _unexpected = new List<string>();
        static volatile bool _abort;
        static Exception _failed;

        /// <summary>Hands the newest modal window not yet seen to the next answer.</summary>
        static void Look()
        {
            if (_abort)
            {
                foreach (Form open in new List<Form>(Application.OpenForms.Cast<Form>()))
                    if (open.Modal)
                        open.DialogResult = DialogResult.Abort;
                return;
            }
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                Form form = Application.OpenForms[i];
                if (!form.Visible || !form.Modal || _seen.Contains(form))
                    continue;
                _seen.Add(form);
                form.VisibleChanged += Hidden;
                if (_answers.Count > 0)
                {
                    Action<Form> act = _answers.Dequeue();
                    form.BeginInvoke((MethodInvoker)(() => Answered(act, form)));
                }
                else
                {
                    _unexpected.Add(form.GetType().Name + " \"" + form.Text + "\" " + Text(form));
                    form.DialogResult = DialogResult.Abort;
                }
                return;
            }
        }

        /// <summary>An answer that fails closes its window, and the run reports the failure.</summary>
        static void Answered(Action<Form> act, Form form)
        {
            try { act(form); }
            catch (Exception e)
            {
                if (_failed == null)
                    _failed = e;
                form.DialogResult = DialogResult.Abort;
            }
        }

        /// <summary>A window closed may be shown again, as new.</summary>
        static void Hidden(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            if (!form.Visible)
            {
                form.VisibleChanged -= Hidden;
                _seen.Remove(form);
            }
        }

        /// <summary>Queues what to do with the next modal window that opens.</summary>
        public static void Answer(Action<Form> act)
        {
            _answers.Enqueue(act);
        }

        /// <summary>Runs body; fails when a window was unexpected or an answer unused. A timer on this
        /// thread answers the windows (Mono's X11 driver crashes when two threads pump at once).</summary>
        public static void Run(Action body)
        {
            Exception error = null;
            // A window left open would hang the run: after a minute every modal window is closed.
            DateTime deadline = DateTime.Now.AddSeconds(60);
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate { _abort = DateTime.Now > deadline; Look(); };
            timer.Start();
            try { body(); }
            catch (Exception e) { error = e; }
            finally { timer.Dispose(); }
            bool hung = _abort;
            _abort = false;
            if (error == null)
                error = _failed;
            _failed = null;
            int left = _answers.Count;
            _answers.Clear();
            string unexpected = string.Join("; ", _unexpected);
            _unexpected.Clear();
            if (hung)
                throw new TimeoutException("The windows did not close: " + (error == null ? unexpected : error.Message));
            if (error != null)
                throw new Exception("On the UI thread: " + error.Message, error);
            if (unexpected.Length > 0)
                throw new Exception("Unexpected window: " + unexpected);
            if (left > 0)
                throw new Exception(left + " expected window(s) did not open");
        }

        /// <summary>A private field of a form or page, such as one of its controls.</summary>
        public static T Get<T>(object owner, string field)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        public static void Click(object owner, string button)
        {
            Get<Button>(owner, button).PerformClick();
        }

        /// <summary>A click on a control that has no PerformClick, such as a check box.</summary>
        public static void Press(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>The text a message box shows.</summary>
        public static string Text(Form box)
        {
            FieldInfo f = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return f == null ? "" : (string)f.GetValue(box);
        }

        /// <summary>An answer that notes the message box's text and closes it.</summary>
        public static Action<Form> Note(List<string> messages)
        {
            return box => { messages.Add(Text(box)); box.Close(); };
        }
    }
}
