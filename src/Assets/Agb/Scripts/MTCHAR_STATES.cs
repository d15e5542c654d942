/// <summary>
/// Nine character states, from IDLE through running and swooping to SUCCESS and DIE.
/// </summary>
public enum MTCHAR_STATES
{
    IDLE,
    STEADY,
    RUN,
    RUNSTRAIGHT,
    SWOOP,
    SWOOPUP,
    POOPRUN,
    SUCCESS,
    DIE
}
