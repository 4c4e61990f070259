/*
 * A pop-up nail-design panel. OnInit reads its callbacks, the clicked nail renderer and a mask
 * number from initParams, and all three painters share that mask texture. After fading in, the
 * panel shows view 0. Bottom toggles named ToggleBtn_N switch to view N-1, and the item buttons in
 * each view apply the tool that belongs to the current view index. The Yes button bakes the design
 * into a sprite and hands it to the single-nail callback. The all-yes button hands it to the
 * all-nails callback, and both then close the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// 道具选择面板控制类
/// </summary>
public class Lv4_Weldezo4002_NaliPanel : PopPanelBase
{
	private CanvasGroup _canvasGroup;
	/// <summary>
	/// Looks up the CanvasGroup on first use and caches it.
	/// </summary>
	private CanvasGroup canvasGroup
	{
		get
		{
			if (_canvasGroup == null)
			{
				_canvasGroup = GetComponent<CanvasGroup>();
			}
			return _canvasGroup;
		}
	}

	/// <summary>
	/// 视图对应的rect数组，和视图的个数对应
	/// </summary>
	public RectTransform[] viewRectTranform;
	/// <summary>
	/// 下部面板root
	/// </summary>
	public RectTransform bottomPanelRoot;
	/// <summary>
	/// 当前的视图索引
	/// </summary>
	private int curViewIndex = -1;

	/// <summary>
	/// 画画控制类
	/// </summary>
	public UGUIDrawCharacter drawCharacter;

	/// <summary>
	/// style_
	/// </summary>
	public Image linesImage;

	public Image Tool5Image;

	/// <summary>
	/// hand_light
	/// </summary>
	public Image lightImage;

	/// <summary>
	/// 设计区域painter
	/// </summary>
	public RenderTexturePainter tPainter;

	/// <summary>
	/// 指甲区域painter。指甲花painter
	/// </summary>
	public RenderTexturePainter tool2Painter;

	/// <summary>
	/// 贴纸图片,内部包括一个Image
	/// </summary>
	public Image trimmingIcon;

	/// <summary>
	/// 贴纸集合父节点
	/// </summary>
	public Transform trimmingParent;

	/// <summary>
	/// 纳里最终渲染处
	/// </summary>
	public Image nailImage;
	/// <summary>
	/// mask图片
	/// </summary>
	public Image maskImage;
	public Image maskImage_2;

	private UIBehaivour yesBtn;
	private UIBehaivour allYesBtn;

	/// <summary>
	/// 完成替换纹理所有指甲回调
	/// </summary>
	private UnityAction<Sprite[]> onComplete;
	/// <summary>
	/// 完成单个指甲替换纹理回调
	/// </summary>
	private UnityAction<Sprite[], SpriteRenderer> onSingleCompelte;
	/// <summary>
	/// 被点击的指甲
	/// </summary>
	private SpriteRenderer curSpriteRenderer;

	private bool view3AudioPlayed;

	#region Mono
	protected void Start()
	{
		// Both buttons are found by name, so the hierarchy must contain these exact names.
		yesBtn = GetUIBehaivorByName("Lv4_Nali_YesBtn");
		allYesBtn = GetUIBehaivorByName("Lv4_Nali_YesAllBtn");
		yesBtn.AddButtonListener(OnYesBtnClick);
		allYesBtn.AddButtonListener(OnAllYesBtnClick);

		tPainter.Init();
		drawCharacter.mainPainter.Init();
		tool2Painter.Init();
	}
	#endregion

	protected override void OnInit(params object[] initParams)
	{
		base.OnInit(initParams);

		// The panel starts fully transparent so that PopShowAction can fade it in from zero.
		canvasGroup.alpha = 0;

		// Each child of bottomPanelRoot needs a UIBehaivour and a name of the form ToggleBtn_N,
		// which OnToggleClick parses.
		for (int i = 0; i < bottomPanelRoot.childCount; i++)
		{
			bottomPanelRoot.GetChild(i).GetComponent<UIBehaivour>().AddToggleListener(OnToggleClick);
		}

		// Expected layout of initParams: slot 2 is the all-nails callback, slot 3 the single-nail
		// callback, slot 4 the clicked renderer, and slot 5 an int mask number (for example 3
		// loads "mask_3").
		onComplete += initParams[2] as UnityAction<Sprite[]>;
		onSingleCompelte += initParams[3] as UnityAction<Sprite[], SpriteRenderer>;
		curSpriteRenderer = initParams[4] as SpriteRenderer;
		// One mask sprite is shared by both masks and nailImage, and its texture becomes the mask
		// of every painter.
		maskImage_2.sprite = maskImage.sprite = PreloadingData.GetPreLoadingData_Sprite("mask_" + (int)initParams[5]);
		nailImage.sprite = maskImage.sprite;

		tPainter.maskTexture = tool2Painter.maskTexture = maskImage.sprite.texture;
		drawCharacter.mainPainter.maskTexture = maskImage.sprite.texture;
	}

	protected override IEnumerator PopShowAction()
	{
		SendMsg(new PlayAudioMsg("Pop", AudioPlayTag.Once, false, 1));
		yield return canvasGroup.DOFade(1, 0.6f).WaitForCompletion();
		ShowView(0);
		SendMsg(new PlayAudioMsg("22.Design your nails! Let's get creative", AudioPlayTag.Once, false, 1));
	}

	protected override IEnumerator OnCloseAction()
	{
		SendMsg(new PlayAudioMsg("27.Apply it on your real hands", AudioPlayTag.Once, false, 1));

		// The painter canvases fade alongside the panel, but only the panel fade is awaited before
		// the close callback runs and the object is destroyed.
		tPainter.canvasMat.DOFloat(0, "_Alpha", 0.6f);
		drawCharacter.mainPainter.canvasMat.DOFloat(0, "_Alpha", 0.6f);
		yield return canvasGroup.DOFade(0, 0.6f).WaitForCompletion();
		closeCallBack?.Invoke();
		Destroy(gameObject);
	}

	/// <summary>
	/// 面板按钮点击回调
	/// </summary>
	protected void OnBtnClick(MonoBehaviour mono)
	{
		SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1));
		RandomAudioPlayer.RandomPlayEffect_S();

		// Whatever follows the first four characters of the button name must parse as an int; for
		// example "Item12" gives 12.
		int index = int.Parse(mono.name.Substring(4));
		// Begin-draw listeners are cleared on every click so they do not pile up. Only tool 1 adds
		// a new one.
		drawCharacter.onBeginDraw.RemoveAllListeners();

		// View indices map to tools: 0 paint, 1 textured pen, 2 line pattern, 3 stickers, 4
		// sparkle decoration.
		if (curViewIndex == 0)
			OnTool1BtnClick(index);
		else if (curViewIndex == 1)
			OnTool2BtnClick(index);
		else if (curViewIndex == 3)
			OnTool4BtnClick(index);
		else if (curViewIndex == 2)
			OnTool3BtnClick(index);
		else if (curViewIndex == 4)
			OnTool5BtnClick(index);
	}

	/// <summary>
	/// 展示视图
	/// </summary>
	/// <param name="index"></param>
	protected void ShowView(int index)
	{
		//超出视图数量的索引，相同视图索引均不执行
		if (index >= viewRectTranform.Length || index == curViewIndex)
			return;

		//首次进入第三个视图时播放音效
		if (index == 2 && !view3AudioPlayed)
		{
			view3AudioPlayed = true;
			SendMsg(new PlayAudioMsg("23.I love the shiny colors", AudioPlayTag.Once, false, 1));
		}

		//隐藏前一个视图
		if (curViewIndex >= 0) HideView();
		SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.None, false, 1));

		//记录当前的视图下标
		curViewIndex = index;

		// The new view starts at x = 1000 and slides to 0 over 1s, while HideView slides the old
		// view to -2000.
		Vector2 pos = viewRectTranform[curViewIndex].anchoredPosition;
		pos.x = 1000;
		viewRectTranform[curViewIndex].anchoredPosition = pos;
		viewRectTranform[curViewIndex].DOAnchorPosX(0, 1).SetEase(Ease.OutBack);

		//添加当前视图的按钮事件监听
		Transform t = viewRectTranform[index].Find("View").Find("Item");
		for (int i = 0; i < t.childCount; i++)
		{
			t.GetChild(i).GetComponent<UIBehaivour>().AddButtonListener(OnBtnClick);
		}
	}

	/// <summary>
	/// 给当前视图按钮添加回调函数
	/// </summary>
	protected void InitViewBtn()
	{
		UIBehaivour[] viewBtns = viewRectTranform[curViewIndex].Find("View").Find("Item").GetComponentsInChildren<UIBehaivour>();
		foreach (var item in viewBtns)
		{
			item.AddToggleListener(OnToggleClick);
		}
	}

	/// <summary>
	/// 隐藏当前活跃视图
	/// </summary>
	protected void HideView()
	{
		if (curViewIndex < 0) return;
		// Removing the listeners here keeps ShowView from adding them twice when the view is shown
		// again. Alpha is reset to 1 on a CanvasGroup, which is added if missing.
		UIBehaivour[] viewBtns = viewRectTranform[curViewIndex].Find("View").Find("Item").GetComponentsInChildren<UIBehaivour>();
		SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_9));

		foreach (var item in viewBtns)
		{
			item.RemoveButtonListener();
			if (item.GetComponent<CanvasGroup>() == null)
				item.gameObject.AddComponent<CanvasGroup>();
			item.GetComponent<CanvasGroup>().alpha = 1;
		}

		RectTransform rect = viewRectTranform[curViewIndex];

		rect.DOAnchorPosX(-2000, 1).SetEase(Ease.OutBack).OnComplete(() =>
		{
		});

		// The reset happens before ShowView stores the new index. ShowView's equality check means
		// clicking the current toggle again does nothing.
		curViewIndex = -1;
	}

	protected void OnToggleClick(bool b, MonoBehaviour mono)
	{
		if (b)
		{
			SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_9));
			// For example, "ToggleBtn_3" gives 3, which shows view 2. Drawing stops until a tool
			// item is picked.
			int index = int.Parse(mono.name.Substring("ToggleBtn_".Length));
			drawCharacter.StartDraw = false;
			ShowView(index - 1);
			SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1));
		}
	}

	/// <summary>
	/// 设置贴纸是否接收射线
	/// </summary>
	private void TrimmingRayCast(bool b)
	{
		for (int i = 0; i < trimmingParent.childCount; i++)
		{
			trimmingParent.GetChild(i).GetComponent<Image>().raycastTarget = b;
		}
	}

	/// <summary>
	/// 将贴纸绘制到painter
	/// </summary>
	private void DrawTPainter(RenderTexturePainter painter)
	{
		// A white pen with SrcAlpha/OneMinusSrcAlpha blending stamps each sticker texture in its
		// own colours, alpha-blended over what is already drawn.
		painter.penColor = Color.white;
		painter.penMat.color = painter.penColor;
		painter.penMat.SetFloat("_BlendDst", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
		painter.penMat.SetFloat("_BlendSrc", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);

		// Every active Image under trimmingParent, nested ones included, is stamped at its screen
		// position.
		Image[] trimming = trimmingParent.GetComponentsInChildren<Image>();
		foreach (var item in trimming)
		{
			painter.ClickDraw(Camera.main.WorldToScreenPoint(item.transform.position), Camera.main, item.sprite.texture,1, painter.penMat, painter.renderTexture);
		}
	}

	private Sprite[] GetNaliSprite()
	{
		// Callbacks receive a three-slot array in which only slot 0 is filled.
		Sprite[] sps = new Sprite[3];

		// Bake order is lines image, then decoration image, then stickers, so later layers draw
		// over earlier ones. The render texture is then copied into a centre-pivot sprite.
		if (linesImage.sprite != null)
		{
			drawCharacter.mainPainter.ClickDraw(Camera.main.WorldToScreenPoint(linesImage.transform.position), Camera.main, linesImage.sprite.texture, 1, drawCharacter.mainPainter.canvasMat, drawCharacter.mainPainter.renderTexture);
		}
		if (Tool5Image.sprite != null)
		{
			drawCharacter.mainPainter.ClickDraw(Camera.main.WorldToScreenPoint(Tool5Image.transform.position), Camera.main, Tool5Image.sprite.texture, 1, drawCharacter.mainPainter.canvasMat, drawCharacter.mainPainter.renderTexture);
		}

		DrawTPainter(drawCharacter.mainPainter);
		sps[0] = Sprite.Create(CommonFunction.RenderTextureToTexture2D(drawCharacter.mainPainter.renderTexture), new Rect(Vector2.zero, new Vector2(drawCharacter.mainPainter.renderTexture.width, drawCharacter.mainPainter.renderTexture.height)), new Vector2(0.5f, 0.5f));
		return sps;
	}

	#region Button点击回调
	private void OnYesBtnClick()
	{
		SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1));
		SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_9));
		Sprite[] sps = GetNaliSprite();
		// With no callback registered, the panel just closes.
		onSingleCompelte?.Invoke(sps, curSpriteRenderer);
		Close();
	}

	private void OnAllYesBtnClick()
	{
		SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1));
		SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_9));
		Sprite[] sps = GetNaliSprite();
		onComplete?.Invoke(sps);
		Close();
	}

	#region 具体工具实现
	/// <summary>
	/// 颜料点击回调
	/// </summary>
	private void OnTool1BtnClick(int i)
	{
		// Sticker raycasts are turned off so stickers do not block drawing. Only the sticker tool
		// turns them back on.
		TrimmingRayCast(false);
		drawCharacter.onBeginDraw.AddListener(() => SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_9)));

		// Index 0 gives a rainbow line. Index 17 clears the canvas and returns without enabling
		// drawing. Any other index picks palette entry i-1, so 5 selects 4.
		if (i == 0)
		{
			drawCharacter.colorFulLine = true;
		}
		else if (i == 17)
		{
			drawCharacter.mainPainter.ClearCanvas();
			return;
		}
		else
		{
			drawCharacter.colorFulLine = false;
			drawCharacter.penColorIndex = i - 1;
		}

		drawCharacter.tempPainter = drawCharacter.mainPainter;
		drawCharacter.StartDraw = true;
		drawCharacter.isDrawPenTexture = false;
		drawCharacter.mainPainter.brushScale = 0.7f;
		SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_9));
	}

	/// <summary>
	/// 工具2 指甲花
	/// </summary>
	private void OnTool2BtnClick(int i)
	{
		// Index 17 clears the main canvas. Any other index loads "nail_2_" + i as the pen texture
		// that is drawn through tool2Painter.
		if (i == 17)
		{
			drawCharacter.mainPainter.ClearCanvas();
			return;
		}

		TrimmingRayCast(false);
		Sprite penSprite = PreloadingData.GetPreLoadingData_Sprite("nail_2_" + i);
		drawCharacter.penColorIndex = -1;
		drawCharacter.tempPainter = tool2Painter;
		drawCharacter.StartDraw = true;
		drawCharacter.colorFulLine = false;
		drawCharacter.isDrawPenTexture = true;
		tool2Painter.penMat.mainTexture = tool2Painter.penTex = penSprite.texture;
		drawCharacter.mainPainter.brushScale = drawCharacter.tempPainter.brushScale = 1f;
		drawCharacter.mainPainter.brushScale = 1f;
	}

	/// <summary>
	/// 贴纸
	/// </summary>
	/// <param name="i"></param>
	private void OnTool4BtnClick(int i)
	{
		if (i == 17)
		{
			// Index 17 destroys every sticker after a 0.05s delay.
			for (int j = 0; j < trimmingParent.childCount; j++)
			{
				Destroy(trimmingParent.GetChild(j).gameObject,0.05f);
			}
			return;
		}

		// Each click clones the hidden template at native size, so several stickers can coexist.
		// Raycasts are turned on so they receive pointer events.
		var obj = Instantiate(trimmingIcon.gameObject, trimmingParent);
		obj.GetComponent<Image>().sprite = PreloadingData.GetPreLoadingData_Sprite("tiezhi_big_" + i);
		obj.GetComponent<Image>().SetNativeSize();
		obj.SetActive(true);

		TrimmingRayCast(true);
	}

	/// <summary>
	/// 贴纸，纳里围绕纹样图案
	/// </summary>
	/// <param name="i"></param>
	private void OnTool3BtnClick(int i)
	{
		// Clearing the sprite and alpha hides the pattern, and GetNaliSprite then skips it because
		// its sprite is null.
		if (i == 17)
		{
			linesImage.sprite = null;
			linesImage.color = new Color(1, 1, 1, 0);
			return;
		}

		linesImage.sprite = PreloadingData.GetPreLoadingData_Sprite("tu_big_" + i);
		linesImage.color = Color.white;

		TrimmingRayCast(false);
	}

	/// <summary>
	/// 贴纸，闪光纸
	/// </summary>
	/// <param name="i"></param>
	private void OnTool5BtnClick(int i)
	{
		// The decoration follows the same rule: with a null sprite it is hidden and left out of
		// the bake.
		if (i == 17)
		{
			Tool5Image.sprite = null;
			Tool5Image.color = new Color(1, 1, 1, 0);
			return;
		}

		Tool5Image.sprite = PreloadingData.GetPreLoadingData_Sprite("zhuangshi_big_" + i);
		Tool5Image.color = Color.white;

		TrimmingRayCast(false);
	}
	#endregion
	#endregion
}
