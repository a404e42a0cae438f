/*
 * A component that keeps one control's texts in the current language. Setting ControlsHolder
 * translates that control at once and finds its owning Form, whose HandleCreated event triggers
 * another translation. TranslationManager.LanguageChanged also retranslates the control and is
 * then forwarded to this component's own LanguageChanged subscribers. Dispose detaches both
 * handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Evmenex.Controls
{
    public class TranslationAgent : Component
    {
        private IContainer components;

        public TranslationAgent()
            {
            InitializeComponent();
            SubscriptToManager();
            }

        /// <summary>
        /// Stores the delegates in fields so Dispose and the ControlsHolder setter can remove the
        /// same instances. If DesignMode is true, they stay null and nothing is subscribed.
        /// </summary>
        private void SubscriptToManager()
            {
            if (DesignMode)
                return;

            LangChanged = new EventHandler(TranslationManager_LanguageChanged);
            TranslationManager.LanguageChanged += LangChanged;
            ControlNeedToTranslate = new EventHandler(NeedTranslation);
            }

        public TranslationAgent(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            SubscriptToManager();
        }

        /// <summary>
        /// Retranslates first, so listeners of the forwarded event see the controls already in the
        /// new language.
        /// </summary>
        private void TranslationManager_LanguageChanged(object sender, EventArgs e)
            {
            if (DesignMode)
                return;

            RetranslateControlsHolder();
            EventHandler listener = LanguageChanged;
            if (listener != null)
                listener(this, e);
            }

        private void NeedTranslation(object sender, EventArgs e)
            {
            if (DesignMode)
                return;

            RetranslateControlsHolder();
            }

        public void RetranslateControlsHolder()
            {
            TranslateControl(controlsHolder);
            }



        /// <summary>
        /// With no current file nothing happens. With a null holder, LngFile ignores the call.
        /// </summary>
        private void TranslateControl(Control controlsHolder)
            {
            if (DesignMode)
                return;
            if (TranslationManager.CurrentFile != null)
                TranslationManager.CurrentFile.TranslateControl(controlsHolder);
            }




        /// <summary>
        /// TranslationManager.LanguageChanged is a static event, so its handler list keeps this
        /// agent reachable until the handler is removed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (LangChanged != null)
                {
                TranslationManager.LanguageChanged -= LangChanged;
                LangChanged = null;
                }
            if (mainParent != null)
                mainParent.HandleCreated -= ControlNeedToTranslate;
            ControlNeedToTranslate = null;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        #region Events forward
        public event EventHandler LanguageChanged;

        /// <summary>
        /// The exact delegate added to TranslationManager.LanguageChanged, kept so that it can be
        /// removed.
        /// </summary>
        private EventHandler LangChanged;
        /// <summary>
        /// Retranslation handler attached to the owning form's HandleCreated event.
        /// </summary>
        private EventHandler ControlNeedToTranslate;
        #endregion Events forward



        #region Publics
        [Description("Control for translation. It's name used for section's selection.")]
        [Category("Data")]
        public Control ControlsHolder
            {
            get { return controlsHolder; }
            // When the holder changes, the handler is moved off the old form before the new form
            // is looked up. That way, only one form at a time can trigger retranslation.
            set
                {
                if (value != controlsHolder)
                    {//unsubscript from old parent holder's events.
                    if (mainParent != null)
                        mainParent.HandleCreated -= ControlNeedToTranslate;

                    controlsHolder = value;
                    TranslateControl(controlsHolder);

                    mainParent = GetOwnerForm(controlsHolder);
                    if (mainParent != null)
                        mainParent.HandleCreated += ControlNeedToTranslate;
                    }
                }
            }
        #endregion Publics

        #region Non-public fields & methods
        private Control controlsHolder;
        private Form mainParent;


        /// <summary>
        /// Climbs the Parent chain to the first Form. Returns null if the control is not yet placed
        /// on a form.
        /// </summary>
        private Form GetOwnerForm(Control holder)
            {
            if (holder == null)
                return null;
            if (holder is Form)
                return (Form)holder;
            return GetOwnerForm(holder.Parent);
            }




        #endregion Non-public fields & methods
    }

}
