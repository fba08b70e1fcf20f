// Stand-in for the LANTEVIO.Controls busy indicator: the CNPOPSOFT LoadingCircle with its own
// StylePresets enum, which SellanexGrid assigns to StylePreset.
namespace LANTEVIO.Controls
{
    public class LoadingCircle : CNPOPSOFT.Controls.LoadingCircle
    {
        public new enum StylePresets
        {
            IE7
        }

        public new StylePresets StylePreset
        {
            get { return (StylePresets)base.StylePreset; }
            set { base.StylePreset = (CNPOPSOFT.Controls.LoadingCircle.StylePresets)value; }
        }
    }
}
