/*
 * Drives the quick start flow: tasks registered with an instance appear in a modal menu, and a
 * chosen task is pushed on a stack whose top element runs next. A task with prerequisites first
 * shows a prerequisite dialog, which can pop the task or push a chosen prerequisite above it, so
 * prerequisites run before the task that needs them. When a task keeps running after Execute, the
 * controller returns; the task's TaskFinished handler then posts Resume to the owner form, which
 * re-enters the loop to continue the stack or show the menu again. The running task is held in a
 * static field shared by all instances and read through the static members.
 */
using System;
using System.Collections;
using System.Windows;

using AlreRo.Common.Fundamental.Utility;
using AlreRo.Components.QuickStart.Tutorials;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Components.QuickStart
{
	/// <summary> 
	/// Summary description for TaskManager. 
	/// </summary>
	public class TaskManager
	{
        /// <summary>
        /// Static, so IsTaskActive, ActiveTask, AllowLayoutChange and the cancel methods see the
        /// task set by whichever instance ran it last. It is set just before Execute and cleared
        /// when the task finishes or is cancelled.
        /// </summary>
        private static Task mActiveTask;
        private System.Windows.Forms.Form mOwner;
        /// <summary>
        /// Used as a stack: the last element is the top, which is the one ExecuteNextTask runs and
        /// RemoveTaskFromStack drops.
        /// </summary>
        private ArrayList mTaskStack = new ArrayList();
        private ArrayList mTasks = new ArrayList();
        /// <summary>
        /// Maps a task's Type to its last-used UTC time, so tasks of the same type share one entry.
        /// </summary>
        private System.Collections.Hashtable mRecentlyUsedTable = new Hashtable();

        public TaskManager(System.Windows.Forms.Form owner)
        {
            mOwner = owner;
        }

        public static bool IsTaskActive
        {
            get { return mActiveTask != null; }
        }

        public static Task ActiveTask
        {
            get { return mActiveTask; }
        }

        public static bool AllowLayoutChange
        {
            // True when no task is active or the active task is not a Tutorial; otherwise the
            // tutorial decides.
            get
            {
                if (mActiveTask == null) 
                    return true;
                if (mActiveTask is Tutorial)
                {
                    Tutorial tutorial = mActiveTask as Tutorial;
                    return tutorial.AllowLayoutChange;
                }
                return true;
            }
        }

        /// <summary>
        /// Stops an active Tutorial with true before clearing it; other task kinds are only
        /// forgotten, and the task stack is left as it is.
        /// </summary>
        public static void CancelCurrentTask()
        {
            if (ActiveTask is Tutorial)
            {
                Tutorial tutorial = ActiveTask as Tutorial;
                tutorial.Stop(true);
            }
            mActiveTask = null;
        }

        /// <summary>
        /// Forgets the active task without stopping it.
        /// </summary>
        public static void ClearCurrentActiveTask()
        {
            mActiveTask = null;
        }

        /// <summary>
        /// True means a task is still running and the flow resumes when it finishes; false means
        /// the menu was dismissed.
        /// </summary>
        public bool ExecuteQuickStartMenu()
        {
            return TaskController();
        }

        public void ExecuteNoQuickStart(string taskName)
        {
            Task task = LookUpTask(taskName);
            if (task != null)
            {
                // Run through the stack so a cancel pops this task and a chosen prerequisite runs first.
                int depth = mTaskStack.Count;
                AddTaskToStack(task);
                // Stops once the stack falls back to its starting depth or a task returns true,
                // meaning it is still running.
                while (mTaskStack.Count > depth && !ExecuteNextTask())
                {
                }

                // Swaps the handler on the requested task so its completion only clears the active
                // task and does not re-enter TaskController and reopen the menu.
                task.TaskFinished -= new Task.FinishedEvent(task_FinishedEvent);
                task.TaskFinished += new Task.FinishedEvent(taskNoResume_FinishedEvent);
            }
        }

        /// <summary>
        /// Case-insensitive: an exact name wins at once; otherwise a single name starting with the
        /// text is used. With names "Simulation Run" and "Simulation Setup", "sim" matches both as
        /// prefixes and gives null, while "simulation run" returns the first.
        /// </summary>
        private Task LookUpTask(string taskName)
        {
            // Case insensitive
            taskName = taskName.ToLower();

            Task task = null;

            for (int i=0, n=mTasks.Count; i<n; i++)
            {
                Task t = (Task)(mTasks[i]);
                string name = t.Name.ToLower();

                if (name.Equals(taskName)) 
                {
                    // Exact match, make this our task to run
                    task = t;
                    break;
                }
                else
                {
                    // Check to see if the name is at the start of the task
                    if (name.StartsWith(taskName))
                    {
                        if (task == null)
                        {
                            task = t;
                        }
                        else 
                        {
                            // If we find multiple partial matches, fail and reset to null
                            task = null;
                            break;
                        }
                    }
                }
            }

            return task;
        }

        public void AddTaskToQuickStartMenu(Task task)
        {
            mTasks.Add(task);

            // Only the first task of a type records its time; later tasks of that type reuse it.
            if (! mRecentlyUsedTable.ContainsKey(task.GetType()))
            {
                mRecentlyUsedTable.Add(task.GetType(), task.UTCLastUsed);
            }
        }

        private void UpdateRecentlyUsed(Task task)
        {
            // Stamps the current UTC time only for a known type; an unknown type is added with the
            // time the task already carries.
            if (mRecentlyUsedTable.Contains(task.GetType()))
            {
                task.UTCLastUsed = DateTime.UtcNow;
                mRecentlyUsedTable[task.GetType()] = task.UTCLastUsed;
            }
            else
            {
                mRecentlyUsedTable.Add(task.GetType(), task.UTCLastUsed);
            }
        }

        private void AddTaskToStack(Task task)
        {
            int index = mTaskStack.Add(task);
        }

        private void RemoveTaskFromStack()
        {
            // Does nothing on an empty stack.
            if (mTaskStack.Count > 0)
            {
                mTaskStack.RemoveAt(mTaskStack.Count-1);
            }
        }

        private Task ProcessQuickStartMenu()
        {
            // Returns the task picked in the menu, or null when nothing is registered or nothing
            // was picked.
            if (mTasks.Count < 1)
            {
                return null;
            }

            QuickStartMenu menu = new QuickStartMenu();

            for (int i = 0; i < mTasks.Count; )
            {
                Task task = (mTasks[i] as Task);
                // Copies the shared per-type time back into each task so the menu shows the
                // recorded use.
                DateTime date = ((DateTime)(mRecentlyUsedTable[task.GetType()]));
                task.UTCLastUsed = date;
                menu.Add(task);
                i++;
            }

            menu.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            // The startup checkbox starts from the GeneralOptions component, and its final state
            // is written back after the dialog closes.
            Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;
            menu.ShowOnStartup = option.ShowWizardonStartup;

            System.Windows.Forms.DialogResult result = menu.ShowDialog(mOwner);
            menu.Dispose(); // Make sure we don't leak resources

            menu.ShowOnStartup = menu.ShowOnStartup;
            option.ShowWizardonStartup = menu.ShowOnStartup;

            return menu.SelectedTask;
        }

        /// <summary>
        /// Returns true only when the task may run now. Cancel pops the task; OK with a selection
        /// pushes the prerequisite above it so the next pass runs the prerequisite first; any other
        /// result lets the task go ahead.
        /// </summary>
        private bool ProcessPrerequisiteMenu(Task task)
        {
            PrerequisiteMenu prerequisites = new PrerequisiteMenu(task);
            prerequisites.ShowDialog();

            if (prerequisites.DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                RemoveTaskFromStack();
                return false;
            }
            else if (prerequisites.DialogResult == System.Windows.Forms.DialogResult.OK && prerequisites.SelectedTask != null)
            {
                AddTaskToStack(prerequisites.SelectedTask);
                return false;
            }

            return true;
        }

        private bool ExecuteNextTask()
        {
            // Always the top of the stack; both callers make sure the stack is not empty first.
            Task task = (mTaskStack[mTaskStack.Count-1] as Task);
            return ExecuteTask(task);
        }

        /// <summary>
        /// Returns true only when the task is still running after Execute, which tells the loop to
        /// stop and wait for TaskFinished; false means the loop should run again.
        /// </summary>
        private bool ExecuteTask(Task task)
        {
            if (task.Prerequisites != null)
            {
                if (!ProcessPrerequisiteMenu(task))
                {
                    return false;
                }
            }

            if (task.IsValid)
            {
                // Only long-running tasks get the resume handler; a task that finishes inside
                // Execute is cleared right after it.
                if (task.FinishedAfterExecute == false)
                {
                    task.TaskFinished += new Task.FinishedEvent(task_FinishedEvent);
                }

                // Initialize the user interface
                task.Initialize();

                // Perform the task
                mActiveTask = task;
                task.Execute(mOwner);

                if (task.FinishedAfterExecute)
                {
                    mActiveTask = null;
                }

                UpdateRecentlyUsed(task);
                // Pops the top, which is this task because ExecuteNextTask always runs the top.
                RemoveTaskFromStack();

                return !task.FinishedAfterExecute;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Cannot procede forward, task is not valid at this time.");
                // An invalid task is dropped from the stack so the loop moves on instead of
                // retrying it.
                RemoveTaskFromStack();
            }

            return false;
        }

        private bool TaskController()
        {
            // Each pass either runs the stack top or, when the stack is empty, shows the menu;
            // only a still-running task or a dismissed menu ends the loop.
            while (true)
            {
                if (mTaskStack.Count > 0)
                {
                    if (!ExecuteNextTask())
                    {
                        continue;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    Task task = ProcessQuickStartMenu();

                    if (task == null) 
                    {
                        return false;
                    }

                    // These names open a modal WPF tutorial window instead of a stack task; the
                    // stack stays empty, so the menu shows again after the window closes.
                    switch (task.Name)
                    {
                        case "Using AIS":
                            AlreRo.AlreRoWpfControls.WPFControls.Tutorials.Tutorials AISWindow = new AlreRo.AlreRoWpfControls.WPFControls.Tutorials.Tutorials("AIS Tutorial", "AISpage", 6);
                            AISWindow.ShowDialog();
                            break;

                        case "Creating Layouts":
                            AlreRo.AlreRoWpfControls.WPFControls.Tutorials.Tutorials layoutsWindow = new AlreRo.AlreRoWpfControls.WPFControls.Tutorials.Tutorials("Layouts Tutorial", "Layoutspage", 6);
                            layoutsWindow.ShowDialog();
                            break;

                        case "Working with Routes":
                            AlreRo.AlreRoWpfControls.WPFControls.Tutorials.Tutorials routeWindow = new AlreRo.AlreRoWpfControls.WPFControls.Tutorials.Tutorials("Route Tutorial", "Routespage", 3);
                            routeWindow.ShowDialog();
                            break;

                        case "Simulation":
                            AlreRo.AlreRoWpfControls.WPFControls.Tutorials.Tutorials simulationWindow = new AlreRo.AlreRoWpfControls.WPFControls.Tutorials.Tutorials("Simulation Tutorial", "Simulationpage", 5);
                            simulationWindow.ShowDialog();
                            break;

                        case "TimeMachine":
                            AlreRo.AlreRoWpfControls.WPFControls.Tutorials.Tutorials TimemachineWindow = new AlreRo.AlreRoWpfControls.WPFControls.Tutorials.Tutorials("Time Machine Tutorial", "TimeMachinepage", 4);
                            TimemachineWindow.ShowDialog();
                            break;

                        default:
                            // Pushed so the next pass runs it.
                            AddTaskToStack(task);
                            break;


                    }
                }
            }
        }

        /// <summary>
        /// Has the EventHandler signature so it can be posted with BeginInvoke.
        /// </summary>
        private void Resume(object sender, System.EventArgs e)
        {
            TaskController();
        }

        /// <summary>
        /// Used for tasks started by ExecuteNoQuickStart: clears the active task and unsubscribes
        /// itself, without resuming the controller.
        /// </summary>
        private void taskNoResume_FinishedEvent(object sender)
        {
            mActiveTask = null;

            Task task = sender as Task;
            task.TaskFinished -= new Task.FinishedEvent(taskNoResume_FinishedEvent);
        }

        private void task_FinishedEvent(object sender)
        {
            mActiveTask = null;

            Task task = sender as Task;
            task.TaskFinished -= new Task.FinishedEvent(task_FinishedEvent);

            // BeginInvoke queues Resume on the owner form's UI thread, so TaskController runs
            // after this handler returns rather than inside the task's event raise.
            IAsyncResult iar = mOwner.BeginInvoke(new EventHandler(Resume));
        }
	}
}
