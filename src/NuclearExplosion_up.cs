/*
 * Animates a rising column while the particle system plays. After 0.2 seconds it eases this object
 * toward y 4.5 and grows the shape scale toward one at three times that rate. Once playing stops,
 * it snaps back to y -1 with a zero shape and a reset timer.
 */
using UnityEngine;

public class NuclearExplosion_up : MonoBehaviour
{
    public ParticleSystem ps;
    public ParticleSystem.ShapeModule sm;
    public float step;
    public float time;
    public float speed = 2;

    // Start is called before the first frame update
    void Start()
    {
        ps = this.GetComponent<ParticleSystem>();
        // A ShapeModule is a handle into the system, so writing sm.scale later still changes ps.
        sm = ps.shape;
    }

    // Update is called once per frame
    void Update()
    {
        step = speed * Time.deltaTime;
        if (ps.isPlaying)
        {
            time += Time.deltaTime;
            if (time >= .2f)
            {
                this.transform.position = Vector3.Lerp(this.transform.position, new Vector3(this.transform.position.x, 4.5f, this.transform.position.z), step);
                sm.scale = Vector3.Lerp(sm.scale, new Vector3(1, 1, 1), step * 3);
            }
        }
        else
        {
            this.transform.position = new Vector3(this.transform.position.x, -1, this.transform.position.z);
            time = 0;
            sm.scale = Vector3.zero;
        }
    }
}
