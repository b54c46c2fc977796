namespace DataAccess.Models
{
    /// <summary>
    /// Direction of a price change; the numeric values are fixed, so stored or serialized values
    /// stay valid.
    /// </summary>
    public enum MovementTypes
    {
        Up = 0, //Up
        Down = 1, //Down
        Same = 2 //Same
    }
}
