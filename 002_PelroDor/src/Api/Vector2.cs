namespace PelroDor.API
{
    /// <summary>
    /// A two-dimensional position as served over the local API, serialised as {"x":..,"y":..}.
    /// </summary>
    public class Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
