namespace AlreRo.Application.Actions
{
    using AlreRo.Common.Fundamental.Binders;
    using AlreRo.Common.Interactive.Managers;

    /// <summary>
    /// Action to bind the select box to the SelectBoxManager
    /// </summary>
    [ActionBinder("Action.SelectBox.Start")]
    public class SelectBoxStart : ManagerAction
    {
        /// <summary>
        /// Constructor for the select box manager action to bind to
        /// </summary>
        public SelectBoxStart()
            : base("Action.SelectBox.Start", SelectBoxManager.Instance)
        {
        }
    }
}
