/*
 * Collects AIS device alarm text from the AIS manager component and shows it in a WPF alarm dialog
 * that keeps the 20 most recent lines. The constructor subscribes to the manager's alarm event and
 * to the option that toggles the status display, and the finalizer removes both handlers. Each
 * alarm is handed to the dialog's dispatcher, where UpdateTextInDialog moves the manager's pending
 * text into a bounded queue and sends a snapshot of that queue to the dialog. Turning the option
 * on or off shows or hides the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows;
using System.Collections;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Dialogs
{
    public class AISDeviceAlarmDialogLauncher
    {
        /// <summary>
        /// Upper bound on lines kept in mQueue: when an enqueue makes the count 21, the oldest line
        /// is dropped.
        /// </summary>
        private const int MAX_LINES = 20;
        /// <summary>
        /// FIFO of alarm lines that persists across updates, so earlier alarms stay visible until
        /// newer ones push them out; after each enqueue it holds at most MAX_LINES entries.
        /// </summary>
        private Queue mQueue;
        private AISAlarmDialog mAISDialog;

        public AISDeviceAlarmDialogLauncher()
        {
            try
            {
                mQueue = new Queue();
                mAISDialog = new AISAlarmDialog();

                // When the manager component is absent, no handlers are attached and the dialog
                // never gets alarms; exceptions are logged and swallowed, so a launcher can exist
                // with no subscriptions.
                AISManager instance = (AISManager)ComponentToolbox.GetComponent("AISManager");

                if (instance != null)
                {
                    mAISDialog.Loaded += new RoutedEventHandler(AisDialog_Loaded);

                    //Listen for alarms
                    instance.DeviceAlarmRecieved += Instance_DeviceAlarmRecieved;
                    instance.Options.AISSerialPortOptions.ShowDeviceStatusChanged += this.AISSerialPortOptions_ShowDeviceStatusChanged;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "AISDeviceAlarmDialogLauncher Constructor");
            }
        }

        ~AISDeviceAlarmDialogLauncher()
        {
            AISManager instance = (AISManager)ComponentToolbox.GetComponent("AISManager");

            if (instance != null)
            {
                //Stop listening for alarms
                instance.DeviceAlarmRecieved -= Instance_DeviceAlarmRecieved;
                instance.Options.AISSerialPortOptions.ShowDeviceStatusChanged -= this.AISSerialPortOptions_ShowDeviceStatusChanged;
            }
        }

        /// <summary>
        /// Fills the dialog with pending alarm text on its first display.
        /// </summary>
        private void AisDialog_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateTextInDialog();
        }

        /// <summary>
        /// Show the alarm dialog, or update its text if it is already visible
        /// </summary>
        /// <param name="s"></param>
        private void Instance_DeviceAlarmRecieved(string s)
        {
            try
            {
                // The option is read on every alarm; when it is off, this alarm queues and shows
                // nothing.
                if (((AISManager)ComponentToolbox.GetComponent("AISManager")).Options.AISSerialPortOptions.ShowDeviceStatus)
                {
                    // Alarms may arrive off the UI thread; BeginInvoke queues the delegate on the
                    // dialog's dispatcher and returns at once, so exceptions thrown inside the
                    // delegate are not caught by this try block.
                    System.Windows.Threading.DispatcherOperation op = mAISDialog.Dispatcher.BeginInvoke(
                       (MethodInvoker)delegate
                       {
                           if (mAISDialog.IsVisible)
                           {
                               UpdateTextInDialog();
                           }
                           else
                           {
                               // Loaded is raised only on the first Show, not after Hide,
                               // so the text is updated here before showing the dialog.
                               UpdateTextInDialog();
                               mAISDialog.Show();
                           }
                       }
                    );
                }
            }
            catch (Exception exception)
            {
                ErrorLog.Add(exception, "AISDeviceAlarmDialogLauncher.Instance_DeviceAlarmRecieved");
            }
        }

        //Need to make sure that the application manager is not starting up when opening the dialog
        private void AISSerialPortOptions_ShowDeviceStatusChanged(bool status)
        {
            try
            {
                if (status)
                {
                    // A dialog that is already loaded is not shown from here; a hidden dialog is
                    // shown again by the alarm path when the next alarm arrives.
                    if (!mAISDialog.IsLoaded && !ApplicationManager.StartingUp)
                        mAISDialog.Show();
                }
                else
                {
                    mAISDialog.Hide();
                }
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "AISDeviceAlarmDialogLauncher.AISSerialPortOptions_ShowDeviceStatusChanged");
            }
        }

        /// <summary>
        /// Update the text in the AIS Dialog
        /// </summary>
        private void UpdateTextInDialog()
        {
            try
            {
                //Update Text in dialog
                AISManager instance = (AISManager)ComponentToolbox.GetComponent("AISManager");

                // Lines are read before the manager's buffer is cleared, so each line is enqueued
                // once; clearing first would lose them.
                string[] currAlarmText = instance.GetAlarmText();
                instance.ClearAlarmText();

                // Example: 18 lines queued plus 5 new ones gives counts of 19 and 20, and then
                // three more enqueues that each reach 21 and drop the oldest, ending at 20 with
                // the three oldest lines gone.
                for (int i = 0; i < currAlarmText.Length; i++)
                {
                    mQueue.Enqueue(currAlarmText[i]);
                    if (mQueue.Count > MAX_LINES)
                    {
                        object o = mQueue.Dequeue();
                    }
                }

                // Copies the queue oldest-first into a new array, so the dialog's lines do not
                // change with later queue changes.
                string[] queue = new string[mQueue.Count];
                mQueue.CopyTo(queue, 0);

                // Some Type 12 messages were causing a null queue
                if (mAISDialog == null || queue == null)
                    return;

                mAISDialog.UpdateTextLines(queue);

                // An update that runs before the first display also opens the dialog.
                if (!mAISDialog.IsLoaded)
                    mAISDialog.Show();
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "AISDeviceAlarmDialogLauncher.UpdateTextInDialog");
            }
        }
    }
}
