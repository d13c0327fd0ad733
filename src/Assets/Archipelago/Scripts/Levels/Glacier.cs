/*
 * Carries the player along a path of points as a cinematic ride once StartFlow is called, then
 * crashes at the end. StartFlow makes the player kinematic, parents them to this object and starts
 * the camera cinematic. Update accelerates toward each path point in turn and plays an impact
 * sound at each point reached. After the last point it shakes the camera, wakes the goblinks and
 * waits one second before handing physics and the camera back.
 */
using UnityEngine;
using System.Collections.Generic;

public class Glacier : MonoBehaviour {

	public Transform path;
	public EnemyGoblink[] goblinks;
	public AudioClip breakAway;
	public AudioClip crash;
	public AudioClip[] impacts;

	private bool _flowing = false;
	private int _currentPathPoint = 0;
	public float speed = 10f;
	public float maxSpeed = 50f;

	private List<Vector3> _pathPoints = new List<Vector3>();
	private Vector3 _target;

	private float _crashCounter = 0f;

	private AudioSource _audioSource;

	// Use this for initialization
	void Start () {
		// The true flag includes inactive children, and the path root itself is returned too, so
		// the first point is the root's own position.
		var _pointsT = path.GetComponentsInChildren<Transform>(true);
		foreach(var point in _pointsT) 
			_pathPoints.Add(point.position);
		_target = _pathPoints[0];
		_audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if(_flowing) {
			if(speed < maxSpeed) {
				// Gains 5 units per second, so from 10 it takes about 8 seconds to reach the
				// default 50.
				speed += Time.deltaTime * 5f;
			}
			if(_currentPathPoint < _pathPoints.Count) {
				Vector3 _dir = (_target - transform.position).normalized;
				transform.position += _dir * Time.deltaTime * speed;
				// Unparenting around the rotation keeps the player's world pose, so the rider
				// follows the glacier's movement but not its turning.
				Player.instance.transform.parent = null;
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(-_dir), Time.deltaTime * 5f);
				Player.instance.transform.parent = transform;
				if(Vector3.Distance(_target, transform.position) < 1f) {
					++_currentPathPoint;
					if(_currentPathPoint < _pathPoints.Count) {
						_audioSource.PlayOneShot(impacts[Random.Range(0, impacts.Length)]);
						_target = _pathPoints[_currentPathPoint];
					} else {
						MainCamera.instance.Shake(1.25f, 0.35f);
						_audioSource.PlayOneShot(crash);
						Liquids.instance.RequestBoundsUpdate();
						_crashCounter = 1f;
						for(int i = 0; i < goblinks.Length; i++) {
							goblinks[i].Wake();
						}
					}
				}
			} else {
				if(_crashCounter > 0f) {
					_crashCounter -= Time.deltaTime;
				} else {
					_flowing = false;
					Player.instance.rigidbody.isKinematic = false;
					Player.instance.transform.parent = null;
					MainCamera.instance.EndCinematic(true);
				}
			}
		}
	}

	public void StartFlow() {
		_flowing = true;
		Player.instance.rigidbody.isKinematic = true;
		Player.instance.transform.parent = transform;
		MainCamera.instance.StartCinematic(transform);
		_audioSource.PlayOneShot(breakAway);
	}
}
