/*
 * Line beam from an anchor to a target. ShowLaser toggles width growth of 10 per second, and
 * HideLaser toggles shrinking of 7 per second, floored at 0. Update redraws both ends every frame.
 */
using UnityEngine;

public class Laser : MonoBehaviour {
	public LineRenderer lr;
	public Transform target;
	public Transform target2;
	public Vector3 startPos;
	public Vector3 targetPos;
	public bool laserShow;
	public bool laserHide;

	public void Init(Transform anchor) {
        target2 = anchor;
		laserHide = false;
		lr.startWidth = 0;
		lr.endWidth = 0;
	}

	public void ShowLaser() {
		laserShow = !laserShow;
    }

	public void HideLaser() {
		laserHide = !laserHide;
	}

	void Update() {
		if (laserShow) {
			lr.startWidth += Time.deltaTime*10;
			lr.endWidth += Time.deltaTime*10;
		} if (laserHide) {
			if (lr.startWidth > 0) {
				lr.startWidth -= Time.deltaTime * 7;
			} else {
				lr.startWidth = 0;
			}
			if (lr.endWidth > 0) {
				lr.endWidth -= Time.deltaTime * 7;
			} else {
				lr.endWidth = 0;
			}
		}
        startPos = target2.position;
        targetPos = target.position;        
		lr.SetPosition(0, startPos);
		lr.SetPosition(1, targetPos);
		// Once target reaches y 7.9, the beam thins by 0.2 per frame until both widths are clamped
		// to 0.
		if (target.position.y >= 7.9f) {
			lr.startWidth -= 0.2f;
			lr.endWidth -= 0.2f;
			if (lr.startWidth <= 0 || lr.endWidth <= 0) {
                lr.startWidth = 0;
				lr.endWidth = 0;
			}
		}
	}
}
