/*
 * Builds a wizard that guides an object import. Initialize registers nine pages under string keys,
 * and FirstPage starts at the one keyed "Intro". The importer given at construction goes only to
 * the ImportObjectsPage, which is the sole page that receives it. Name and Description return
 * fixed strings.
 */
using System;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Utility;
using AlreRo.Components.QuickStart.Wizards;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Interactive.Importer;

namespace AlreRo.Components.QuickStart.Wizards.ObjectImporter
{
    /// <summary>
    /// Wizard provides a simple, guided approach to finding objects on the computer
    /// and importing them.
    /// </summary>
    public class ObjectImporterWizard : Wizard
    {
        /// <summary>
        /// Set once in the constructor and read only when Initialize builds the import page.
        /// </summary>
        private Importer mImporter;

        /// <summary>
        /// Construct the wizard.
        /// </summary>
        /// <param name="importer">Importer used to import the selected objects.</param>
        /// <param name="owner">Form that owns the wizard.</param>
        public ObjectImporterWizard(Importer importer, Form owner)
            : base(owner)
        {
            mImporter = importer;
        }

        //================================================
        //
        // Public override properties
        //
        //================================================
        #region Public override properties

        public override string Name
        {
            get
            {
                return "Object Import Wizard";
            }
        }

        public override string Description
        {
            get
            {
                return "Import objects from your computer.";
            }
        }

        public override WizardPage FirstPage
        {
            get
            {
                // Depends on the "Intro" key registered in Initialize; renaming that key would
                // break this lookup.
                return GetPage("Intro");
            }
        }

        #endregion Public override properties


        //================================================
        //
        // Public override methods
        //
        //================================================
        #region Public override methods

        public override void Initialize()
        {
            // The page set is cleared before registering, so Initialize starts from an empty set
            // each time it runs.
            Clear();

            AddPage("Intro", new IntroPage());
            AddPage("SearchOptions", new SearchOptionsPage());
            AddPage("FindAllObjects", new FindAllObjectsPage());
            AddPage("FindObjects", new FindObjectsPage());
            // The keys do not always match the class names, e.g. "BrowseForObject" maps to
            // BrowseObjectPage. Lookups must use the key.
            AddPage("BrowseForObject", new BrowseObjectPage());
            AddPage("ObjectFormats", new ObjectFormatPage());
            AddPage("SelectObjects", new SelectObjectsPage());
            // Receives the same importer instance the wizard was constructed with.
            AddPage("ImportObjects", new ImportObjectsPage(mImporter));
            AddPage("FinishedPage", new FinishedPage());

            // Called last, once all nine pages are registered.
            base.Initialize();
        }

        #endregion Public override methods
    }
}
