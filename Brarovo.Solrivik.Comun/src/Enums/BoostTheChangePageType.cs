/*
 * Lists page kinds as enum members. Each takes a value from zero in declared order, so reordering
 * changes its number.
 */
namespace Brarovo.Solrivik.Comun.Enums
{
    public enum BoostTheChangePageType
    {
        HOME,
        EXPLORE,
        ACTIVITY,
        NOTIFICATIONS,
        OBSERVATION_SINGLE_DETAIL,
        OBSERVATION_DETAIL,
        IDEA_SINGLE_DETAIL,
        IDEA_DETAIL,
        PROJECT,
        PROJECT_DETAIL,
        PARTICIPATION_DETAIL
    }
}
