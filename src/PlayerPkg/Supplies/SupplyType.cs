/*
 * Enumerates six supply kinds, ranging from extra stats and ammo to CONTINUE and INSANE_TICKET.
 */
namespace Assets.Scripts.PlayerPkg.Supplies {
    public enum SupplyType {
        EXTRA_SHIELD,
        EXTRA_PROPELLANT,
        EXTRA_HEALTH,
        EXTRA_AMMO,
        CONTINUE,
        INSANE_TICKET
    }
}
