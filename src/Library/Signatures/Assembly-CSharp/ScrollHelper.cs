/*
 * Drives the assigned ScrollRect while a pointer is held on this object. The velocity starts at
 * startImpulse and grows by acceleration each second, and it overwrites the ScrollRect's velocity
 * every frame. On release, the driving stops and the last velocity is left to the ScrollRect.
 */
using UnityEngine;
using PridaLia;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollHelper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    [SerializeField] private ScrollRect m_scrollRect;
	[SerializeField] private Vector2 m_startImpulse;
	[SerializeField] private Vector2 m_acceleration;

	private ScrollRect scrollRect { get {return m_scrollRect;} }
	private Vector2 startImpulse { get {return m_startImpulse;} }
	private Vector2 acceleration { get {return m_acceleration;} }

	private bool touched { get; set; }
	private Vector2 velocity { get; set; }
	
	public void OnPointerDown ( PointerEventData eventData ) {
		// Another pointer down while one is already held does not restart the impulse.
		if (!touched) {
			touched = true;
			velocity = startImpulse;
		}
	}

	private void Update() {
		if (!touched) {
			return;
		}

		velocity += Time.deltaTime * acceleration;
		scrollRect.velocity = velocity;
	}

	public void OnPointerUp ( PointerEventData eventData ) {
		touched = false;
	}
	
}
