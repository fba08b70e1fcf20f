/*
 * Page that runs a PdfBurster over the grid's source files and reports having output.
 */
namespace brilaLio {
    class BurstPage : SimplePage<object> {
        public override bool HasOutput => true;

        public override string IntroInfo => Properties.Resources.BurstPageIntroInfo;

        protected override void InitializeActor() {
            actor = new PdfBurster();
        }
    }
}
