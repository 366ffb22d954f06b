/*
 * Each frame, turns this object toward the scene object named "main_football" and, when isMove is
 * set and it is closer than attakDistance, moves it toward that object.
 */
using UnityEngine;

public class PlayerAI : MonoBehaviour
{
    public float rotationSpeed = 15.0f;
    public float moveSpeed = 15.0f;
    public float attakDistance = 10;

	public bool isMove;

	public GameObject football;
	
	private bool movePlayer;

    void Update()
    {
        var target = GetTarget();
        if (target != null)
        {
            var dis = Vector3.Distance(target.transform.position, this.transform.position);
            // Rotation runs at any distance; only the position step below depends on distance and
            // isMove.
            MoveForTarget();
            movePlayer = dis < attakDistance && isMove;

            if (movePlayer)
            {
	            Debug.Log("DIS{" + dis + "}  attakDistance{" + attakDistance + "}");
	            // MoveTowards moves at most moveSpeed * deltaTime per frame and stops exactly on
	            // the target without overshooting.
	            transform.position = Vector3.MoveTowards(transform.position, target.transform.position, moveSpeed * Time.deltaTime);
            }
        }
    }

    void MoveForTarget()
    {
        // Repeats the lookup and uses the result without a null check, so callers must first
        // confirm a target exists, as Update does.
        var target = GetTarget();
        transform.rotation = Quaternion.Slerp(transform.rotation,
            Quaternion.LookRotation(target.transform.position - transform.position), rotationSpeed * Time.deltaTime);
    }

    public GameObject GetTarget()
    {
        // Searched by name on every call; when nothing matches, the football field keeps its
        // previous value.
        var ball = GameObject.Find("main_football");
        if (ball == null)
        {
	        return null;
        }
        else
        {
	        football = ball;
	        return football;
        }
    }
}
