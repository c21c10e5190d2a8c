using UnityEngine;

namespace TalroDor.BallX
{
    /// <summary>
    /// A brick: each ball hit lowers Hits by one; at zero a box explosion from the pool takes its
    /// place and the brick is destroyed.
    /// </summary>
    public class Cell : MonoBehaviour
    {
        public int Hits;

        public void BallHit(Ball ball)
        {
            Hits--;
            if (Hits <= 0)
            {
                GameObject explosion = ObjectPoolerScript.current.GetPooledObject(Constants.BOX_EXPLOSION);
                if (explosion != null)
                {
                    explosion.transform.position = this.transform.position;
                    explosion.SetActive(true);
                }
                Destroy(this.gameObject);
            }
        }
    }
}
