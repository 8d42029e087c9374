/*
 * Rating categories with explicit numbers; Båt and Vattenskoter both equal 8, so the value 8
 * stands for either name.
 */
namespace Components.Prinoria.Component.Ratings
{
    public enum ProductYotpoRatings
    {
        Alla = 0,
        Hund = 1,
        Katt = 2,
        MC = 3,
        Bil = 5,
        ATV = 6,
        Snöskoter = 7,
        Båt = 8,
        Vattenskoter = 8,
        Företag = 11
    }
}
