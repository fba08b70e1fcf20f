/*
 * Abstract base for action pages tied to the global certificate: each grid row becomes a source
 * path plus a destination joined under the default output folder. Every time the tab page changes,
 * the subclass reloads its certificate controls through LoadCertificateSubgroup, after the base
 * handling has run.
 */
using Elegant.Ui;
using System.IO;
using System.Windows.Forms;

namespace brilaLio {
    /// <summary>
    /// This class can be treat as an abstrac class
    /// </summary>
    /// <typeparam name="OptionType"></typeparam>
    abstract class CertificatePage<OptionType> : ActionPage<DestinationItem, OptionType> {

        protected abstract void LoadCertificateSubgroup();

        protected override bool NeedBackgroundLoading => true;

        /// <summary>
        /// True only when the global certificate is both enabled and valid.
        /// </summary>
        protected bool IsSignatureValid => Global.Certificate.Enabled && Global.Certificate.IsValid;

        public CertificatePage() {
            visibleColumns.Add(Global.Grid.Destination);
        }

        protected override DestinationItem GetIthActionItem(SellanexGrid grid, int i) {
            return new DestinationItem {
                Source = (string)grid.Source.GetValueAt(i),
                Destination = Path.Combine(Global.MainWindow.DefaultOutputFolder,
                    (string)grid.Destination.GetValueAt(i))
            };
        }

        public override void OnTabPageChanged() {
            base.OnTabPageChanged();
            LoadCertificateSubgroup();
        }
    }
}
