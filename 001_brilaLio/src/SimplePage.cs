/*
 * Generic page whose action items carry only each grid row's source path, with no destination.
 */
namespace brilaLio {
    class SimplePage<OptionType> : ActionPage<ActionItem, OptionType> {
        protected override ActionItem GetIthActionItem(SellanexGrid grid, int i) {
            return new ActionItem {
                Source = (string)grid.Source.GetValueAt(i)
            };
        }
    }
}
