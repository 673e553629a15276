using System;
using MellaLio.Server;
using Microsoft.Win32;
using Xunit;

// The trial's start is kept in the machine's registry; the test puts back what it found, and
// shares the "Directory" collection with every other test of process-wide state.
[Collection("Directory")]
public class LicenseTests
{
    [Fact]
    public void AKeyThatDoesNotDecodeIsRefused()
    {
        string[] keys = { "not a key", Convert.ToBase64String(new byte[32]) };
        foreach (string key in keys)
            Assert.Throws<KeyParseException>(() => new License(key, Environment.MachineName));

        LicenseKeys list = new LicenseKeys();
        list.AddRange(keys);
        Assert.False(list.DetailedContains(keys[1]));
    }

    [Fact]
    public void TrialHasFiveClientsForThirtyDaysFromItsRecordedStart()
    {
        // Every Windows machine has this key; the server's start makes it in Mono's registry.
        RegistryKey software = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft");
        RegistryKey found = software.OpenSubKey("SPS");
        object saved = found == null ? null : found.GetValue("ELD");
        try
        {
            License trial = License.NewTrialLicense();
            Assert.Equal(5, trial.Count);
            RegistryKey sps = software.OpenSubKey("SPS", true);
            Assert.Equal(DateTime.Parse((string)sps.GetValue("ELD")).AddDays(30), trial.Expiration);

            sps.SetValue("ELD", DateTime.Now.AddDays(-29).ToString("s"));
            Assert.False(License.NewTrialLicense().IsExpired);
            sps.SetValue("ELD", DateTime.Now.AddDays(-31).ToString("s"));
            License old = License.NewTrialLicense();
            Assert.True(old.IsExpired);
            Assert.Equal(5, old.Count);
        }
        finally
        {
            if (saved != null)
                software.OpenSubKey("SPS", true).SetValue("ELD", saved);
            else
                software.DeleteSubKeyTree("SPS", false);
        }
    }
}
