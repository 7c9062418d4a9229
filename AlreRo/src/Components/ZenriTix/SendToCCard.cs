using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping;

namespace AlreRo.Components.ZenriTix
{
	/// <summary>
	/// Asks before objects are sent to the C-Card: lists them and sends them (CCardManager) on
	/// Send. Without objects given, the objects selected on the chart when Send is pressed are sent.
	/// </summary>
	public class SendToCCard : Form
	{
		#region Fields
		private object[] mObjects;
		private ListBox mList = new ListBox();
		#endregion

		/// <summary>objects: those to send (null: the chart's selection); title and prompt: null for the defaults.</summary>
		public SendToCCard(object[] objects, string title, string prompt)
		{
			mObjects = objects;
			Text = title != null ? title : "Send to C-Card";
			Label label = new Label();
			label.Text = prompt != null ? prompt : "Send these objects to the C-Card?";
			label.Dock = DockStyle.Top;
			mList.Dock = DockStyle.Fill;
			foreach (object obj in Objects)
				mList.Items.Add(obj);

			Button send = new Button();
			send.Text = "Send";
			send.Dock = DockStyle.Right;
			send.Click += new EventHandler(Send_Click);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.Dock = DockStyle.Right;
			cancel.DialogResult = DialogResult.Cancel;
			Panel buttons = new Panel();
			buttons.Height = send.Height;
			buttons.Dock = DockStyle.Bottom;
			buttons.Controls.AddRange(new Control[] { send, cancel });
			Controls.AddRange(new Control[] { mList, label, buttons });
			CancelButton = cancel;
		}

		/// <summary>The objects to send.</summary>
		private object[] Objects
		{
			get
			{
				if (mObjects != null)
					return mObjects;
				ViewManager viewManager = ComponentToolbox.GetComponent("ViewManager") as ViewManager;
				return viewManager != null ? viewManager.ObjectManager.SelectedObjectList : new object[0];
			}
		}

		private void Send_Click(object sender, EventArgs e)
		{
			object[] objects = Objects;
			if (objects.Length == 0 || !CCardManager.SendToCCard(objects))
			{
				MessageBox.Show(this, "Nothing was sent to the C-Card.", Text);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
