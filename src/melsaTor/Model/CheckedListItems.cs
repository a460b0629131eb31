namespace melsaTor.Model
{
    /// <summary>
    /// One event name in a rule's check list.
    /// </summary>
    public class CheckedListItems
    {
        public string label { get; set; }
        public bool IsChecked { get; set; }
    }
}
