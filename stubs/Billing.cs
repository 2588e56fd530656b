// Stand-in for the billing service that sells a course. It answers unpaid; only a test's own
// call sets it paid.
internal static class Billing
{
    private static bool paid;

    internal static void Paid(bool value)
    {
        paid = value;
    }

    internal static bool Purchase()
    {
        return paid;
    }
}
