/*
 * Checks the directory helpers against the test directory that TestDirectory.Use prepares before
 * each test. The tests cover prefix searches for computers and groups, password checks, and
 * account lookups by domain account and by GUID.
 */
using System;
using System.Linq;
using MellaLio.Server.AD;
using Xunit;

[Collection("Directory")]
public class ADToolsTests
{
    public ADToolsTests()
    {
        TestDirectory.Use();
    }

    [Fact]
    public void FindsComputersAndGroupsByNamePrefixWithGuidAndDn()
    {
        // The prefix "ws" finds WS01 and WS02 in name order, so the match ignores case. A limit of
        // 1 cuts the same search to a single result.
        var computers = ADTools.FindADObjects("CORP", "ws", DomainObjectClass.computer, 10);
        Assert.Equal(new[] { "WS01", "WS02" }, computers.Select(c => c.Name));
        Assert.All(computers, c => Assert.IsType<ADComputer>(c));
        // A found computer's domain account ends in "$", its DN carries an LDAP path through the
        // domain, and its GUID equals the one found by domain account.
        Assert.Equal(@"CORP\WS01$", computers[0].DomainAccount);
        Assert.Equal("LDAP://corp.test/CN=WS01,CN=Computers,DC=corp,DC=test", computers[0].ObjectDn);
        Assert.Equal(ADComputer.FromDomainAccount(@"CORP\WS01$").ObjectGuid, computers[0].ObjectGuid);
        Assert.Single(ADTools.FindADObjects("CORP", "WS", DomainObjectClass.computer, 1));

        // The parentheses of the name are escaped in the filter and still match.
        var group = (ADGroup)ADTools.FindADObjects("corp.test", "Lab (", DomainObjectClass.group, 10).Single();
        // The group search names the domain by DNS name, while the computer search used the
        // NetBIOS name.
        Assert.Equal("Lab (Night)", group.Name);
        Assert.Equal(ADGroup.FromDomainAccount(@"CORP\Lab (Night)").ObjectGuid, group.ObjectGuid);
        // A prefix with no match gives an empty result, not an error.
        Assert.Empty(ADTools.FindADObjects("CORP", "Sales", DomainObjectClass.computer, 10));
    }

    [Fact]
    public void AuthenticatesTheRightPasswordOnly()
    {
        // Only the matching password authenticates, and an account that does not exist fails.
        Assert.True(ADTools.IsAuthenticated("alice", "pw-alice"));
        Assert.False(ADTools.IsAuthenticated("alice", "pw-bob"));
        Assert.False(ADTools.IsAuthenticated("nobody", "pw-alice"));
        // An account of the forest's second domain.
        Assert.True(ADTools.IsAuthenticated("carol", "pw-carol"));
    }

    [Fact]
    public void FromDomainAccountFindsAnAccountOrThrows()
    {
        ADUser alice = ADUser.FromDomainAccount(@"CORP\alice");
        Assert.Equal("Alice Smith", alice.Name);
        Assert.Equal("CN=Alice Smith,CN=Users,DC=corp,DC=test", alice.ObjectDn);
        Assert.Equal("CORP", alice.Domain);
        // A user's DN has no LDAP prefix, and its GUID string converts back to the same DN.
        Assert.True(Guid.TryParse(alice.ObjectGuid, out _));
        Assert.Equal(alice.ObjectDn, ADTools.ConvertGuidToDn(alice.ObjectGuid));

        // An unknown account throws ADNotFoundException, and an account with no domain part throws
        // ArgumentException.
        Assert.Throws<ADNotFoundException>(() => ADUser.FromDomainAccount(@"CORP\nobody"));
        Assert.Throws<ArgumentException>(() => ADUser.FromDomainAccount("alice"));
    }
}
