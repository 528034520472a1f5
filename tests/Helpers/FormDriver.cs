using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

// Mono's Windows Forms serves one UI thread at a time, so the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TalmeTix.OnTime.Tests
{
	/// <summary>
	/// Drives modal dialogs under Xvfb. A timer on the UI thread runs the queued steps one per
	/// tick, each posted to the open forms' message loop so that a step may open another modal
	/// dialog that later steps then work on. A step that finds its form not open yet is tried
	/// again. Message boxes are answered from the queued answers (closed when none is left) and
	/// their captions and texts recorded.
	/// </summary>
	public class FormDriver
	{
		private readonly List<Action> steps = new List<Action>();
		private readonly Queue<DialogResult> answers = new Queue<DialogResult>();
		private readonly Timer timer = new Timer();
		public readonly List<string> MessageBoxes = new List<string>();
		private Exception failure;
		private bool stepPosted;
		private int retries;
		private DateTime started;

		public FormDriver()
		{
			timer.Interval = 50;
			timer.Tick += Tick;
		}

		/// <summary>Queues a step to run on the UI thread while the dialogs are shown.</summary>
		public FormDriver Then(Action step)
		{
			steps.Add(step);
			return this;
		}

		/// <summary>Queues the button the next message box is answered with.</summary>
		public FormDriver Answer(DialogResult answer)
		{
			answers.Enqueue(answer);
			return this;
		}

		/// <summary>Shows the dialog modally, runs the queued steps and returns its result.</summary>
		public DialogResult Run(Form form)
		{
			return Run(delegate { return form.ShowDialog(); });
		}

		/// <summary>Runs code that opens dialogs itself, driving them; rethrows a failed step.</summary>
		public T Run<T>(Func<T> code)
		{
			started = DateTime.Now;
			timer.Start();
			T result;
			try
			{
				result = code();
			}
			finally
			{
				timer.Stop();
			}
			if (failure != null)
				throw new Exception("A dialog step failed", failure);
			return result;
		}

		private void Tick(object sender, EventArgs e)
		{
			// A dialog left open by a failing step would otherwise hang the test run.
			if (DateTime.Now - started > TimeSpan.FromSeconds(60))
			{
				Fail(new TimeoutException("The dialogs were still open after 60 seconds"));
				return;
			}
			if (AnswerMessageBox() || stepPosted || steps.Count == 0 || Application.OpenForms.Count == 0)
				return;
			Action step = steps[0];
			steps.RemoveAt(0);
			stepPosted = true;
			Form target = Application.OpenForms[Application.OpenForms.Count - 1];
			target.BeginInvoke((MethodInvoker)delegate
			{
				stepPosted = false;
				try
				{
					step();
					retries = 0;
				}
				catch (FormNotOpenException)
				{
					if (++retries > 100)
						Fail(new TimeoutException("A form the test waits for did not open"));
					else
						steps.Insert(0, step);
				}
				catch (Exception ex)
				{
					Fail(ex);
				}
			});
		}

		private void Fail(Exception ex)
		{
			failure = ex;
			steps.Clear();
			for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
				Application.OpenForms[i].Close();
		}

		private bool AnswerMessageBox()
		{
			foreach (Form f in Application.OpenForms)
			{
				if (f.GetType().Name != "MessageBoxForm")
					continue;
				FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
				MessageBoxes.Add(f.Text + ": " + (text == null ? "" : text.GetValue(f)));
				if (answers.Count > 0)
				{
					foreach (Button b in (Button[])f.GetType().GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f))
					{
						// Mono's message box buttons are told apart by their text.
						if (b != null && b.Text.Replace("&", "") == answers.Peek().ToString())
						{
							answers.Dequeue();
							b.PerformClick();
							return true;
						}
					}
				}
				f.Close();
				return true;
			}
			return false;
		}

		/// <summary>The open form of the given type, for a step to work on.</summary>
		public static T Find<T>() where T : Form
		{
			for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
				if (Application.OpenForms[i] is T)
					return (T)Application.OpenForms[i];
			throw new FormNotOpenException();
		}

		/// <summary>A private field of a form, e.g. one of its controls.</summary>
		public static T Field<T>(object form, string name)
		{
			FieldInfo field = form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (field == null)
				throw new MissingFieldException(form.GetType().Name, name);
			return (T)field.GetValue(form);
		}

		/// <summary>Clicks a button of a form by its field name.</summary>
		public static void Click(object form, string buttonName)
		{
			Field<Button>(form, buttonName).PerformClick();
		}

		public class FormNotOpenException : Exception
		{
		}
	}
}
