/*
 * Checks that CSecureVar returns what was stored, with long values past int range over 99 sets and
 * with a negative int.
 */
using SGuard;
using Xunit;

public class SGuardTests
{
    [Fact]
    public void SecureVarKeepsEveryStoredValueAsItMovesBetweenSlots()
    {
        var gold = new CSecureVar<long>(5);
        Assert.Equal(5L, gold.Get());
        for (long v = 1; v < 100; v++)
        {
            gold.Set(v * 1000000007L);
            Assert.Equal(v * 1000000007L, gold.Get());
        }
        var level = new CSecureVar<int>();
        level.Set(-42);
        Assert.Equal(-42, level.Get());
    }
}
