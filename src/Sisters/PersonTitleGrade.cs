/*
 * Five grades, grd001 to grd005, valued 1 to 5 by their suffix.
 */
namespace Sisters
{
    public enum PersonTitleGrade
    {
        grd001 = 1,
        grd002 = 2,
        grd003 = 3,
        grd004 = 4,
        grd005 = 5
    }
}
