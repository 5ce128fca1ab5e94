/*
 * Groups the store enums: item ownership state, crystal store item kinds and attribute panel
 * kinds.
 */
namespace Assets.Scripts.MainMenu {
    public enum StoreItemState {
        FOR_SALE,
        OWNED,
        EQUIPPED
    }

    /// <summary>
    /// Separates exchange items from crystal purchases.
    /// </summary>
    public enum StoreCrystalItemType {
        EXCHANGE,
        BUY_CRYSTALS
    }

    public enum AttributePanelType {
        HEALTH,
        SHIELD,
        PROPELLANT,
        PROPELLANT_REGEN,
        SHIELD_REGEN
    }
}
