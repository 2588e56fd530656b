/// <summary> Series of auxiliary procedures for primitive data types. </summary>
static class ArrayComparer
{
  /// <summary>Determines whether the specified arrays are equal.</summary>
  /// <param name="first">The first array to compare (can be <c>null</c>).</param>
  /// <param name="second">The second array to compare (can be <c>null</c>).</param>
  /// <returns><b>true</b> if the arrays are the same, i.e. the corresponding
  /// items in these arrays are equal; otherwise, <b>false</b>.</returns>
  public static bool ArraysEqual(int[] first, int[] second) {
    // Check if both items refer to the same instance
    if (first == second)
      return true;

    // Check for null-references
    if (first == null || second == null)
      return false;

    // Check if total number of items in arrays is the same
    if (first.Length != second.Length)
      return false;

    // Compare the corresponding items
    for (int index = 0; index < first.Length; index++)
      if (first[index] != second[index])
        return false;

    // The arrays appear to be equal
    return true;
  }
}
