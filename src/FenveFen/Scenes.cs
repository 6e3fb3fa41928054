/*
 * Scene names; each value's text is the name used to load it.
 */
namespace FenveFen
{
    public enum Scenes
    {
        menu, game, RateMe, Push
    }
}
