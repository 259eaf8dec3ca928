using System.Collections.Generic;

/// <summary>
/// A two-way map: each first value pairs with one second value, looked up from either side.
/// </summary>
public class PairSet<A, B>
{
    private readonly Dictionary<A, B> mForward = new Dictionary<A, B>();
    private readonly Dictionary<B, A> mBackward = new Dictionary<B, A>();

    public void Add(A first, B second)
    {
        mForward.Add(first, second);
        mBackward.Add(second, first);
    }

    public B GetSecond(A first)
    {
        return mForward[first];
    }

    public A GetFirst(B second)
    {
        return mBackward[second];
    }
}
