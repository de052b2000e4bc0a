/*
 * Drives the IDE status bar through the package DTE: text, an animation and a progress bar. The
 * animation type last shown is kept in a static field shared by all instances, because stopping an
 * animation is passed the same type that started it.
 */
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;

namespace Lannera.VSIX.Source.Adapters
{
    public class StatusBarAdapter : IStatusBar
    {
        private static AnimationType _animationType;

        public string Text
        {
            get { return VSIXPackage.Dte.StatusBar.Text; }
            set { VSIXPackage.Dte.StatusBar.Text = value; }
        }

        #region Implementation of IStatusBar

        public void ShowAnimation(AnimationType type = AnimationType.General)
        {
            _animationType = type;
            VSIXPackage.Dte.StatusBar.Animate(true, MapAnimationType(type));
        }

        public void HideAnimation()
        {
            // Stops whichever animation type ShowAnimation last recorded.
            VSIXPackage.Dte.StatusBar.Animate(false, MapAnimationType(_animationType));
        }

        public void ShowProgress(string label, int amountCompleted, int total)
        {
            VSIXPackage.Dte.StatusBar.Progress(true, label, amountCompleted, total);
        }

        public void HideProgress()
        {
            VSIXPackage.Dte.StatusBar.Progress(false);
            // Hiding progress also resets the status text to the ready message.
            VSIXPackage.Dte.StatusBar.Text = Texts.Ready;
        }

        #endregion

        private EnvDTE.vsStatusAnimation MapAnimationType(AnimationType type)
        {
            switch (type)
            {
                case AnimationType.General:
                    return EnvDTE.vsStatusAnimation.vsStatusAnimationGeneral;
                case AnimationType.Build:
                    return EnvDTE.vsStatusAnimation.vsStatusAnimationBuild;
                // Any other value falls back to the general animation.
                default:
                    return EnvDTE.vsStatusAnimation.vsStatusAnimationGeneral;
            }
        }
    }
}
