/*
 * Lists the languages as locale-style codes, with NONE as the last value.
 */
namespace Assets.Scripts.Utils {
    public enum Language {
        PT_BR,
        EN_US,
        ES_ES,
        FR_FR,
        NONE
    }
}
