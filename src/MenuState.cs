/// <summary>
/// Seven named states, Idle through Loading, for the phase a menu is in.
/// </summary>
public enum MenuState
{
   Idle,
   Title,
   Options,
   Credits,
   Achievements,
   Results,
   Loading
}
