using System;
using System.IO;

/// <summary>
/// Writes a small directory for the Active Directory stand-ins and points MELLALIO_DIRECTORY at
/// it. Classes that use it belong to the xunit collection "Directory", so they never run at once.
/// </summary>
static class TestDirectory
{
    public const string Xml = @"<directory>
  <domain name='corp.test' netbios='CORP'>
    <user name='Alice Smith' sAMAccountName='alice' password='pw-alice'/>
    <user name='Bob Jones' sAMAccountName='bob' password='pw-bob'/>
    <computer name='WS01'/>
    <computer name='WS02'/>
    <computer name='LAB01'/>
    <group name='Sales'><member>alice</member></group>
    <group name='All Staff'><member>Sales</member><member>bob</member></group>
    <group name='Office PCs'><member>WS01$</member></group>
    <group name='Lab (Night)'><member>LAB01$</member></group>
  </domain>
  <domain name='lab.test' netbios='LAB'>
    <user name='Carol King' sAMAccountName='carol' password='pw-carol'/>
  </domain>
</directory>";

    public static void Use()
    {
        string file = Path.Combine(Path.GetTempPath(), "mellalio-dir-" + Guid.NewGuid() + ".xml");
        File.WriteAllText(file, Xml);
        Environment.SetEnvironmentVariable("MELLALIO_DIRECTORY", file);
    }
}
