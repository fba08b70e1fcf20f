/*
 * Page that runs a PdfAttachmentGrabber over the grid's source files and reports having output.
 */
namespace brilaLio {
    class GrabAttachmentPage : SimplePage<object> {
        public override bool HasOutput => true;

        public override string IntroInfo => Properties.Resources.GrabAttachmentPageIntroInfo;

        protected override void InitializeActor() {
            actor = new PdfAttachmentGrabber();
        }
    }
}
