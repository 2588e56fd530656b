/*
 * Counter variant that stores a minimum and a maximum and reports a kind of 3; nothing enforces
 * that the minimum is not above the maximum.
 */
using MultiCourse;

sealed class CounterState : CounterBase
{
    int minimum;

    int maximum;

    public CounterState()
    {

    }

    public int Minimum()
    {
        return minimum;
    }

    public void Minimum(int value)
    {
        minimum = value;
    }

    public int Maximum()
    {
        return maximum;
    }

    public void Maximum(int value)
    {
        maximum = value;
    }

    public override byte Kind()
    {
        return 3;
    }
}
