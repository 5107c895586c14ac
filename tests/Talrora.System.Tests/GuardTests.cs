/*
 * Exercises the argument guards: each failing call asserts the exception type its rule throws,
 * then each guard is called with a passing value, where returning without an exception is the
 * check.
 */
using Talrora.Patterns.ArgumentChecking;

namespace Talrora.System.Tests;

public class GuardTests
{
    [Fact]
    public void Checks_throw_the_exception_their_rule_names_and_pass_good_values()
    {
        // The second argument comes back as ParamName.
        Assert.Equal("arg", Assert.Throws<ArgumentNullException>(() => Guard.ArgumentNotNull(null, "arg")).ParamName);
        Assert.Throws<ArgumentNullException>(() => Guard.ArgumentNotNullOrEmpty((string)null, "arg"));
        // Null and empty are told apart, for strings and arrays alike: null gives
        // ArgumentNullException and empty gives ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => Guard.ArgumentNotNullOrEmpty("", "arg"));
        Assert.Throws<ArgumentNullException>(() => Guard.ArgumentNotNullOrEmpty((int[])null, "arg"));
        Assert.Throws<ArgumentOutOfRangeException>(() => Guard.ArgumentNotNullOrEmpty(new int[0], "arg"));
        Assert.Throws<ArgumentOutOfRangeException>(() => Guard.ArgumentNotNullOrWhiteSpace("  ", "arg"));
        Assert.Throws<ArgumentOutOfRangeException>(() => Guard.ArgumentNotEquals(3, "arg", 3));
        // Two nulls count as equal, so a null forbidden value rejects a null argument.
        Assert.Throws<ArgumentOutOfRangeException>(() => Guard.ArgumentNotEquals<string>(null, "arg", null));
        Assert.Throws<ArgumentOutOfRangeException>(() => Guard.ArgumentNotDefaultValue(0, "arg"));
        // A null nullable is reported as null, not as out of range.
        Assert.Throws<ArgumentNullException>(() => Guard.ArgumentNotDefaultValue<int?>(null, "arg"));

        Guard.ArgumentNotNull(new object(), "arg");
        Guard.ArgumentNotNullOrEmpty("x", "arg");
        Guard.ArgumentNotNullOrEmpty(new[] { 1 }, "arg");
        Guard.ArgumentNotNullOrWhiteSpace(" x ", "arg");
        Guard.ArgumentNotEquals<string>(null, "arg", "forbidden");
        Guard.ArgumentNotEquals(4, "arg", 3);
        Guard.ArgumentNotDefaultValue(7, "arg");
    }

    [Fact]
    public void String_extensions_accept_a_null_receiver()
    {
        string nothing = null;
        // These calls on a null reference don't throw, since extension methods are static calls.
        Assert.True(nothing.IsNullOrEmpty());
        Assert.True(nothing.IsNullOrWhiteSpace());
        Assert.False(" ".IsNullOrEmpty());
        Assert.True(" \t".IsNullOrWhiteSpace());
        Assert.False("a".IsNullOrWhiteSpace());
    }
}
