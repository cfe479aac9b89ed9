namespace CnControls
{
    /// <summary>
    /// Flags allow bitwise combination, and Both equals 3.
    /// </summary>
    [System.Flags]
    public enum ControlMovementDirection
    {
        Horizontal = 1 << 0,

        Vertical = 1 << 1,

        Both = Horizontal | Vertical

        // You can combine to update the direction like this >>> ControlMovementDirection directionToUpdate = ControlMovementDirection.Vertical | ControlMovementDirection.Horizontal >>>
    }
}
