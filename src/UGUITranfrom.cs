/*
 * Lets the user scale and rotate a UI element by dragging two handle images, each carrying a
 * UGUITransform_Item whose drag callbacks Init wires to this class. Init must run before the
 * handles respond, either through Start when autoInit is set or from a caller, and it leaves the
 * handles hidden. Pressing, clicking or dragging the element shows the handles, and an optional
 * group hides the handles of its other members. Scale drags resize the target ima at a fixed speed
 * per frame, and rotate drags turn this component's own transform about z.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UGUITranfrom : UIBase
{
	public bool autoInit;

	public Image scaleImage;
	public Image rotateImage;
	public Transform ima;
	public UGUITransfrom_Group transform_Group;

	private bool isScaleBegin = false;
	private float scaleSpeed = 20;

	private float rotate;
	private float rotateSpeed = 1;
	private bool isRotate = false;
	private Vector2 dir;

	void Start ()
	{
		if (autoInit) {
			Init ();
		}
	}

	public void Init ()
	{
		UGUITransform_Item scaleTrans = scaleImage.GetComponent<UGUITransform_Item> ();
		scaleTrans.onBeginDrag += ScaleImageBeginDrag;
		scaleTrans.onDrag += ScaleImageDrag;
		scaleTrans.onEndDrag += ScaleImageEndDrag;

		UGUITransform_Item rotateTrans = rotateImage.GetComponent<UGUITransform_Item> ();
		rotateTrans.onBeginDrag += RotateImageBeginDrag;
		rotateTrans.onDrag += RotateImageDrag;
		rotateTrans.onEndDrag += RotateImageEndDrag;

		if (transform_Group != null) {
			transform_Group.Regist (this);
		}

		ActiveBtn (false);
	}

	void ScaleImageBeginDrag (PointerEventData eventData)
	{
		// This guard keeps the sound and start point to one per gesture.
		if (isScaleBegin) {
			return;
		}
		SendMsg (new PlayAudioMsg ("BtnSound"));
		isScaleBegin = true;
	}

	void ScaleImageDrag (PointerEventData eventData)
	{
		if (!isScaleBegin) {
			return;
		}

		Vector3 pos = Camera.main.ScreenToWorldPoint (eventData.position);
		pos.z = scaleImage.transform.position.z;

		Vector3 diff = pos - scaleImage.transform.position;


		// Positive when the pointer lies on the handle's right side, so dragging right grows the
		// target and dragging left shrinks it. The step depends only on frame time, not on drag
		// distance: at 0.016 s per frame it is 0.016 × 20 = 0.32.
		float side = Vector3.Dot (diff.normalized, scaleImage.transform.right);

		int sign = side > 0 ? 1 : -1;

		float scale = ima.transform.localScale.x + sign*Time.deltaTime * scaleSpeed;
		ima.transform.localScale = new Vector3 (scale, scale, scale);

		// The scale has a floor of 0.5 but no upper limit.
		if (ima.transform.localScale.x < 0.5f) {
			ima.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		}
	}

	void ScaleImageEndDrag (PointerEventData eventData)
	{
		isScaleBegin = false;
	}

	void RotateImageBeginDrag (PointerEventData eventData)
	{
		// Same double-begin guard as scaling.
		if (isRotate) {
			return;
		}
		isRotate = true;

		SendMsg (new PlayAudioMsg ("BtnSound"));

		Vector2 screenPos = Camera.main.WorldToScreenPoint (transform.position);
		dir = (eventData.position - screenPos).normalized;
	}

	void RotateImageDrag (PointerEventData eventData)
	{
		if (!isRotate) {
			return;
		}
		Vector2 screenPos = Camera.main.WorldToScreenPoint (transform.position);
		Vector3 newDir = (eventData.position - screenPos).normalized;

		// The angle is absolute rather than a change from the drag start: a pointer straight above
		// the element's screen position gives 90°, so the element snaps to face the pointer.
		float angle = (Mathf.Atan2 (newDir.y, newDir.x) * Mathf.Rad2Deg);

		transform.rotation = Quaternion.Euler (new Vector3 (0, 0, angle));
	}

	void RotateImageEndDrag (PointerEventData eventData)
	{
		isRotate = false;
	}

	public void ActiveBtn (bool active)
	{
		if (!active) {
			// Clearing both flags ends any gesture in progress, so a hidden handle's late drag
			// events are ignored.
			isRotate = isScaleBegin = false;
			scaleImage.gameObject.SetActive (false);
			rotateImage.gameObject.SetActive (false);
		} else {
			
			SendMsg (new PlayAudioMsg ("CatchTool"));

			scaleImage.gameObject.SetActive (true);
			rotateImage.gameObject.SetActive (true);
			if (transform_Group != null) {
				transform_Group.ActiveBtn (this);
			}
		}
	}

	// 响应函数
	public override void OnBeginDrag (PointerEventData eventData)
	{
		base.OnBeginDrag (eventData);
		ActiveBtn (true);
	}

	// 响应函数
	public override void OnPointerDown (PointerEventData eventData)
	{
		base.OnPointerDown (eventData);
		ActiveBtn (true);
	}

	// 响应函数
	public override void OnPointerClick (PointerEventData eventData)
	{
		base.OnPointerClick (eventData);
		ActiveBtn (true);
	}
}
