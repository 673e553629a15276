/*
 * Member names are used as LDAP objectClass values, so renaming one changes the search filters.
 */
namespace MellaLio.Server.AD
{
    public enum DomainObjectClass
    {
        user,
        group,
        computer
    }
}
