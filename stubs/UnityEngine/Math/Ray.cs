// Stand-in for Unity: ray with a unit direction. Not Unity's code; a plain replacement so the game runs here.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction
        {
            get => _direction;
            set => _direction = value.normalized;
        }

    }
}
