/*
 * Page that runs a PdfTextGrabber over the grid's source files and reports having output.
 */
namespace brilaLio {
    class GrabTextPage : SimplePage<object> {
        public override bool HasOutput => true;

        public override string IntroInfo => Properties.Resources.GrabTextPageIntroInfo;

        protected override void InitializeActor() {
            actor = new PdfTextGrabber();
        }
    }
}
