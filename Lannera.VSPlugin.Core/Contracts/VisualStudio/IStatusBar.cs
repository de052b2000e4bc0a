namespace Lannera.VSPlugin.Core.Contracts.VisualStudio
{
    public interface IStatusBar
    {
        /// <summary>
        /// Text to display on status bar
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Shows animation on status bar
        /// </summary>
        void ShowAnimation(AnimationType type = AnimationType.General);

        /// <summary>
        /// Hides animation on status bar
        /// </summary>
        void HideAnimation();

        /// <summary>
        /// Shows progress bar on status bar
        /// </summary>
        /// <param name="label">Label to appear near Progress bar</param>
        /// <param name="amountCompleted">Number of items completed</param>
        /// <param name="total">Total Number of items</param>
        void ShowProgress(string label, int amountCompleted, int total);

        /// <summary>
        /// Hides progress bar on status bar
        /// </summary>
        void HideProgress();
    }

    /// <summary>
    /// General is member zero and the compiled default of ShowAnimation. Reordering the members
    /// changes their numeric values, and with them the default that already built callers pass.
    /// </summary>
    public enum AnimationType
    {
        General,
        Build
    }
}
