/*
 * Lays out a hand of 13 card objects in rows of 3, 5 and 5 on an NGUI panel and labels each row
 * with a sprite name chosen by MaubinhChiChecker. mLstCardGo is the shared state: its index order
 * (0–2, 3–7, 8–12) decides each card's row, position, depth and which group it is checked as.
 * Every drag-and-drop, row swap or rearrangement edits that list and then calls LayoutCardList and
 * CheckChi. Start has to build the three name sprites before CheckChi does anything.
 * FlipDownToCompareChi sets every card to id -1, and ShowCard later flips one row or all cards to
 * given ids above the others.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CardMaubinh6h : MonoBehaviour {
	
	/// <summary>
	/// Cards get depths 50, 54, … up to 98 for index 12, so they stay below DEPTH_TOP_MOST (100),
	/// which is used for the name sprites and a pressed card.
	/// </summary>
	private const int DEPTH_START = 50;
	private const int DEPTH_STEP = 4;
	private const int DEPTH_TOP_MOST = 100;

	public const float CARD_BOTTOM_PADDING = 29f;

	[HideInInspector]
	public bool mInEditMode = false;
	/// <summary>
	/// Set by OnDragCard so that the next release in OnPressCard is handled as a drop.
	/// </summary>
	private bool onDragCard = false;
	/// <summary>
	/// Name sprites built in Start: index 2 sits beside cards 0–2, index 1 beside cards 3–7, index
	/// 0 beside cards 8–12.
	/// </summary>
	private GameObject[] arrGoChiName = new GameObject[3];
	/// <summary>
	/// Index order is the row layout: 0–2 first row, 3–7 second, 8–12 third; most methods return
	/// early unless it holds exactly 13 cards.
	/// </summary>
	private List<GameObject> mLstCardGo = new List<GameObject>();
	/// <summary>
	/// Left x of each name sprite, indexed the other way round from arrGoChiName: [0] for the
	/// 3-card row, [1] and [2] for the 5-card rows.
	/// </summary>
	private float[] arrXChiNameLeft;

	private const float SCALE_CARD_EDIT = 1.3f;
	private const float SCALE_CARD_DONE = 1f;

	private const float CARD_WIDTH_EDIT = 115.7f;
	private const float CARD_HEIGHT_EDIT = 150.8f;

	private const float CARD_WIDTH_DONE = 89f;
	private const float CARD_HEIGHT_DONE = 116f;

	private float CARD_OFFSET_X_EDIT_MODE = CARD_WIDTH_EDIT; //115.7f;
	private float CARD_OFFSET_Y_EDIT_MODE = CARD_HEIGHT_EDIT; //150.8f;

	private float CARD_OFFSET_X_DONE_MODE = 66.75f;
	private float CARD_OFFSET_Y_DONE_MODE = 58f;

	private float OFFSET_X = 53.4f;

	/// <summary>
	/// Set when checkThangTrang reports a state other than 8; while set, OnDragCard ignores drags.
	/// </summary>
	private bool mThangTrang;
	public GameObject mGoDarkBackground;
	public RoundTimeScript mRoundTime;
	public GameObject mGoBtnSwap;

	/// <summary>
	/// Positions are always computed with edit-mode sizes, so the names line up with the edit
	/// layout that LayoutCardList produces.
	/// </summary>
	public void Start() {
		float screenWidth = 640f;
		float horizontalPadding = 3f;

		float offsetX = CARD_OFFSET_X_EDIT_MODE; //115.7f
		float offsetY = CARD_OFFSET_Y_EDIT_MODE; //150.8f
		float cardHeight = CARD_HEIGHT_EDIT; //150.8f
		float cardWidth = CARD_WIDTH_EDIT; //115.7f
		

		float left = -screenWidth / 2f;
		float rightChiTop = cardWidth + offsetX * 2;
		float rightChiMiddle = cardWidth + offsetX * 4;
		arrXChiNameLeft = new float[3];
		// With edit sizes, rightChiTop = 115.7 + 2·115.7 = 347.1, giving 173.55 + 3 − 53.4 =
		// 123.15; rightChiMiddle = 578.5 gives 238.85 for both 5-card rows.
		arrXChiNameLeft[0] = rightChiTop / 2 + horizontalPadding - OFFSET_X;
		arrXChiNameLeft[1] = rightChiMiddle / 2 + horizontalPadding - OFFSET_X;
		arrXChiNameLeft[2] = rightChiMiddle / 2 + horizontalPadding - OFFSET_X;

		float chiTopY = cardHeight + offsetY * 2;
		// −320 + 452.4 + 29 − 75.4 = 86, which is the same y that LayoutCardList gives the first
		// card row in edit mode.
		float posName = left + chiTopY + CARD_BOTTOM_PADDING - cardHeight / 2;
		for(int i =0;i < 3; i++){
			GameObject goPrefab = Resources.Load("SpriteEffect", typeof(GameObject)) as GameObject;
			var go = NGUITools.AddChild(gameObject, goPrefab);
			EffectSpriteScript script = go.GetComponent<EffectSpriteScript>();
			script.SCALE = 1f;
			script.SetPostion(new Vector2(arrXChiNameLeft[i], posName));
			script.SetDepth(DEPTH_TOP_MOST);
			go.SetActive(false);
			// Stored in reverse, so the sprite at y 86 lands in index 2 and the one at 86 −
			// 2·150.8 = −215.6 in index 0.
			arrGoChiName[2-i] = go;
			posName -= offsetY;
		}
	}

	public void SetMildGreyCardOverlay(){
	}

	public void SetDarkGreyCardOverlay(){
	}

	/// <summary>
	/// Removes every overlay and restores the layout depths 50, 54, … in list order, undoing the
	/// raised depths set by ShowCard or a press.
	/// </summary>
	public void ClearBlackLayoutForCards(){
		int depth = DEPTH_START;
		foreach(GameObject card in mLstCardGo){
			CardScript script = card.GetComponent<CardScript>();
			script.ShowBlackOverlay(false);
			script.SetDepth(depth);
			depth += DEPTH_STEP;
		}
	}

	/// <summary>
	/// The null check covers calls made before Start has created the name sprites; with fewer than
	/// 13 cards nothing is checked.
	/// </summary>
	public void CheckChi(float timeDelay = 0f){
		if(arrGoChiName[0] == null){
			return;
		}

		if(mLstCardGo.Count < 13){
			return;
		}

		StartCoroutine(DelayCheckChi(timeDelay));
	}

	/// <summary>
	/// Waits timeDelay seconds, then, in edit mode, reads the current rows and shows either one
	/// sprite for the whole hand or one sprite per row; outside edit mode it hides the names and
	/// overlays.
	/// </summary>
	IEnumerator DelayCheckChi(float timeDelay) {
		yield return new WaitForSeconds(timeDelay);

		if (mInEditMode) {
			mThangTrang = false;
			foreach (GameObject go in arrGoChiName) {
				if (go != null) {
					go.SetActive(true);
				}
			}

			List<int> lstCardIdTop = new List<int>();
			List<int> lstCardIdMiddle = new List<int>();
			List<int> lstCardIdBottom = new List<int>();

			// Here indices 0–2 are called bottom and 8–12 top, the reverse of their on-screen
			// order.
			for (int i = 0; i <= 2; i++) {
				GameObject go = mLstCardGo[i];
				lstCardIdBottom.Add(go.GetComponent<CardScript>().cardId);
				CardScript script = go.GetComponent<CardScript>();
				script.ShowBlackOverlay(false);
			}

			for (int i = 3; i <= 7; i++) {
				GameObject go = mLstCardGo[i];
				lstCardIdMiddle.Add(go.GetComponent<CardScript>().cardId);
				CardScript script = go.GetComponent<CardScript>();
				script.ShowBlackOverlay(false);
			}

			for (int i = 8; i <= 12; i++) {
				GameObject go = mLstCardGo[i];
				lstCardIdTop.Add(go.GetComponent<CardScript>().cardId);
				CardScript script = go.GetComponent<CardScript>();
				script.ShowBlackOverlay(false);
			}

			// Passed to checkThangTrang as top, middle, bottom: indices 8–12, then 3–7, then 0–2.
			List<int> mLstCardIdBinh = new List<int>();
			mLstCardIdBinh.AddRange(lstCardIdTop);
			mLstCardIdBinh.AddRange(lstCardIdMiddle);
			mLstCardIdBinh.AddRange(lstCardIdBottom);
			MaubinhChiChecker.ChiStatus status = MaubinhChiChecker.checkThangTrang(mLstCardIdBinh);

			// Any state other than 8 is handled as a whole-hand result: only the middle name
			// sprite is shown, the swap button is hidden and the cards are reordered to the
			// checker's list.
			if (status.mBinhState != 8) {
				mGoBtnSwap.SetActive(false);
				arrGoChiName[0].SetActive(false);
				arrGoChiName[2].SetActive(false);
				arrGoChiName[1].SetActive(true);
				string spriteName = MaubinhChiChecker.getBinhSpriteName(status.mBinhState);
				EffectSpriteScript script = arrGoChiName[1].GetComponent<EffectSpriteScript>();
				script.SetSpriteName(spriteName);
				// Keeps the y set in Start and adds half the sprite width to the stored left x.
				Vector2 posSpriteName = new Vector2(arrXChiNameLeft[1] + script.GetSpriteSize().x / 2, script.GetPosition().y);
				script.SetPostion(posSpriteName);

				ArrangeCardByInputOrder(status.mLstCardId);
				// Blocks further dragging until the next check in edit mode clears it.
				mThangTrang = true;
			} else {
				MaubinhChiChecker.ChiStatus statusTop = MaubinhChiChecker.checkChi(lstCardIdTop);
				MaubinhChiChecker.ChiStatus statusMiddle = MaubinhChiChecker.checkChi(lstCardIdMiddle);
				MaubinhChiChecker.ChiStatus statusBottom = MaubinhChiChecker.checkChi(lstCardIdBottom);

				int stateTop = statusTop.mBinhState;
				int stateMiddle = statusMiddle.mBinhState;
				int stateBottom = statusBottom.mBinhState;
				bool upperCard365Thau = false;
				bool bottomCard365Thau = false;

				// Each call compares one row with the next; when true, the second row's state
				// becomes 99 and its cards get a black overlay.
				upperCard365Thau = MaubinhChiChecker.isLung(lstCardIdTop, stateTop, lstCardIdMiddle, stateMiddle);
				bottomCard365Thau = MaubinhChiChecker.isLung(lstCardIdMiddle, stateMiddle, lstCardIdBottom, stateBottom);

				if (upperCard365Thau) {
					stateMiddle = 99;
					for(int i = 3; i<= 7; i++) {
						GameObject cardGoThau = mLstCardGo[i];
						CardScript cardScriptThau = cardGoThau.GetComponent<CardScript>();
						cardScriptThau.ShowBlackOverlay(true);
					}
				}

				if (bottomCard365Thau) {
					stateBottom = 99;
					for(int i = 0; i<= 2; i++) {
						GameObject cardGoThau = mLstCardGo[i];
						CardScript cardScriptThau = cardGoThau.GetComponent<CardScript>();
						cardScriptThau.ShowBlackOverlay(true);
					}
				}

				string spriteNameTop = MaubinhChiChecker.getBinhSpriteName(stateTop);
				string spriteNameMiddle = MaubinhChiChecker.getBinhSpriteName(stateMiddle);
				string spriteNameBottom = MaubinhChiChecker.getBinhSpriteName(stateBottom);

				// arrGoChiName[0] sits beside cards 8–12, so it takes the x of a 5-card row, while
				// arrGoChiName[2] beside cards 0–2 takes arrXChiNameLeft[0].
				EffectSpriteScript chiTop = arrGoChiName[0].GetComponent<EffectSpriteScript>();
				chiTop.SetSpriteName(spriteNameTop);
				Vector2 posSpriteNameTop = new Vector2(arrXChiNameLeft[2] + chiTop.GetSpriteSize().x / 2, chiTop.GetPosition().y);
				chiTop.SetPostion(posSpriteNameTop);

				EffectSpriteScript chiMiddle = arrGoChiName[1].GetComponent<EffectSpriteScript>();
				chiMiddle.SetSpriteName(spriteNameMiddle);
				Vector2 posSpriteNameMiddle = new Vector2(arrXChiNameLeft[1] + chiMiddle.GetSpriteSize().x / 2, chiMiddle.GetPosition().y);
				chiMiddle.SetPostion(posSpriteNameMiddle);

				EffectSpriteScript chiBottom = arrGoChiName[2].GetComponent<EffectSpriteScript>();
				chiBottom.SetSpriteName(spriteNameBottom);
				Vector2 posSpriteNameBottom = new Vector2(arrXChiNameLeft[0] + chiBottom.GetSpriteSize().x / 2, chiBottom.GetPosition().y);
				chiBottom.SetPostion(posSpriteNameBottom);
			}
		} else {
			// No null check here, so this branch relies on Start having filled all three sprites,
			// which CheckChi's guard on index 0 covers.
			foreach(GameObject go in arrGoChiName){
				go.SetActive(false);
			}
			for(int i =0;i <= 12;i++){
				GameObject card = mLstCardGo[i];
				CardScript script = card.GetComponent<CardScript>();
				script.ShowBlackOverlay(false);
			}
		}
	}

	public void InitCard(List<int> lstCardId) {
		InitCard(lstCardId, true);
	}

	/// <summary>
	/// Replaces any existing hand, creates one card per id and wires drag and press handlers; with
	/// a count other than 13, layout and checking silently do nothing.
	/// </summary>
	public void InitCard(List<int> lstCardId, bool dealDelay) {
		if (mLstCardGo.Count > 0) {
			Reset();
		}

		mInEditMode = true;
		foreach (int cardId in lstCardId) {
			GameObject cardPrefab = Resources.Load("Card", typeof(GameObject)) as GameObject;
			var go = NGUITools.AddChild(gameObject, cardPrefab);

			CardScript script = go.GetComponent<CardScript>();
			script.SetCardId(cardId);

			mLstCardGo.Add(go);
			UIEventListener.Get(go).onDrag = OnDragCard;
			UIEventListener.Get(go).onPress = OnPressCard;
		}

		SetMildGreyCardOverlay();
		mGoDarkBackground.SetActive(true);
		mGoBtnSwap.SetActive(true);
		LayoutCardList(dealDelay);
		float delayCheckChi = 0f;
		// Dealing starts index 12 after 1.2 s and each move lasts 0.2 s, so a 2 s wait lets the
		// check run after the last card arrives.
		if (dealDelay) {
			delayCheckChi = 2f;
		}
		CheckChi(delayCheckChi);
	}

	public void ToggleArrange() {
		mInEditMode = !mInEditMode;
		if (mInEditMode) {
			SetArrangeMode();
		} else {
			SetDoneMode();	
		}
	}

	/// <summary>
	/// Clamps an overrun to one second short of the total, e.g. runTime 30 and elapsed 35 give 29,
	/// before starting the round timer.
	/// </summary>
	public void SetRunTime(float runTime, float elapsed){
		if(elapsed > runTime){
			elapsed = runTime - 1;
		}
		mRoundTime.gameObject.SetActive(true);
		mRoundTime.SetTimeRunInfo("", runTime);
		mRoundTime.RunTimeCicle(elapsed);
	}

	public void SetArrangeMode() {
		mGoDarkBackground.SetActive(true);
		mGoBtnSwap.SetActive(true);
		mRoundTime.gameObject.SetActive(true);
		mInEditMode = true;
		LayoutCardList();
		CheckChi(0.5f);
	}

	public void SetDoneMode() {
		mRoundTime.gameObject.SetActive(false);
		mGoBtnSwap.SetActive(false);
		mGoDarkBackground.SetActive(false);
		mInEditMode = false;
		LayoutCardList();
		CheckChi();
	}

	/// <summary>
	/// Swaps the two 5-card rows pairwise: index 3 with 8, 4 with 9, up to 7 with 12.
	/// </summary>
	public void ButtonSwapChi12Click() {
		if (mLstCardGo.Count != 13) {
			return;
		}

		for(int i = 3; i <= 7; i++) {
			GameObject goMiddle = mLstCardGo[i + 5];
			mLstCardGo[i + 5] = mLstCardGo[i];
			mLstCardGo[i] = goMiddle;
		}
		LayoutCardList();
		CheckChi();
	}

	/// <summary>
	/// Places cards row by row from list order; x steps by offsetX, each row is offsetY lower, and
	/// depth rises by DEPTH_STEP per card.
	/// </summary>
	public void LayoutCardList(bool dealDelay = false) {
		if (mLstCardGo == null || mLstCardGo.Count != 13) {
			return;
		}

		float screenWidth = 640f;
		float offsetX;
		float offsetY;
		float scale = 1f;
		float cardHeight = CARD_HEIGHT_EDIT;
		float cardWidth = CARD_WIDTH_EDIT;
		float OffsetX = 0;

		if (mInEditMode) {
			offsetX = CARD_OFFSET_X_EDIT_MODE;
			offsetY = CARD_OFFSET_Y_EDIT_MODE;
			scale  = SCALE_CARD_EDIT;
			cardHeight = CARD_HEIGHT_EDIT;
			cardWidth = CARD_WIDTH_EDIT;
			OffsetX = OFFSET_X;
		} else {
			offsetX = CARD_OFFSET_X_DONE_MODE;
			offsetY = CARD_OFFSET_Y_DONE_MODE;
			scale = SCALE_CARD_DONE;
			cardHeight = CARD_HEIGHT_DONE;
			cardWidth = CARD_WIDTH_DONE;
			OffsetX = 0;
		}

		float left = -screenWidth / 2f;
		// Done mode example: rightChiMiddle = 89 + 4·66.75 = 356 and rightChiTop = 222.5, so the
		// 5-card rows start at −133.5 and the 3-card row at −66.75, centring both.
		float rightChiMiddle = cardWidth + offsetX * 4;
		float rightChiTop = cardWidth + offsetX * 2;
		float startPosXTop = -rightChiMiddle / 2f + cardWidth / 2 - OffsetX;
		float startPosXMiddle = -rightChiTop / 2f + cardWidth / 2 - OffsetX;
		// In edit mode all three rows start at the same x, −289.25 + 57.85 − 53.4 = −284.8.
		if (mInEditMode) {
			startPosXMiddle = startPosXTop;
		}
		float chiTopY = cardHeight + offsetY * 2;
		// Edit mode gives 86; done mode gives −320 + 232 + 29 − 58 = −117.
		float posY = left + chiTopY + CARD_BOTTOM_PADDING - cardHeight/2;
		int depth = DEPTH_START;

		// Deal delay grows by 0.1 s per card across all 13, so cards fly in one after another in
		// index order.
		float deplayDeal = 0f;
		float duration = 0.2f;
		float posX = startPosXMiddle;

		for (int i = 0; i <= 2; i++) {
			GameObject go = mLstCardGo[i];
			CardScript script = go.GetComponent<CardScript>();
			if (dealDelay) {
				StartCoroutine(script.MoveToAfterDelay2(new Vector2(posX, posY), deplayDeal, duration));
			} else {
				script.MoveTo(new Vector2(posX, posY), duration); 
			}
			script.SetScale(scale);
			script.SetDepth(depth);
			depth += DEPTH_STEP;
			posX += offsetX; 
			deplayDeal += 0.1f;
		}

		posX = startPosXTop;
		posY -= offsetY;

		for (int i = 3; i <= 7; i++) {
			GameObject go = mLstCardGo[i];
			CardScript script = go.GetComponent<CardScript>();
			if (dealDelay) {
				StartCoroutine(script.MoveToAfterDelay2(new Vector2(posX, posY), deplayDeal, duration));
			} else {
				script.MoveTo(new Vector2(posX, posY), duration);
			}
			script.SetScale(scale);	
			script.SetDepth(depth);
			depth += DEPTH_STEP;
			posX += offsetX;
			deplayDeal += 0.1f;
		}

		posX = startPosXTop;
		posY -= offsetY;

		for (int i = 8; i <= 12; i++) {
			GameObject go = mLstCardGo[i];
			CardScript script = go.GetComponent<CardScript>();
			if (dealDelay) {
				StartCoroutine(script.MoveToAfterDelay2(new Vector2(posX, posY), deplayDeal, duration));
			} else {
				script.MoveTo(new Vector2(posX, posY), duration);
			}
			script.SetScale(scale);	
			script.SetDepth(depth);
			depth += DEPTH_STEP;
			posX += offsetX;
			deplayDeal += 0.1f;
		}
	}

	/// <summary>
	/// For each id in order, moves the matching card to position i, so the list starts with the
	/// checker's order; ids with no card are skipped. Changing the list inside foreach is followed
	/// at once by break, so the enumerator is not advanced after the change.
	/// </summary>
	private void ArrangeCardByInputOrder(List<int> lstCardIdInput) {
		for(int i = 0; i < lstCardIdInput.Count; i ++) {
			int cardId = lstCardIdInput[i];
			foreach(GameObject cardGo in mLstCardGo) {
				CardScript script = cardGo.GetComponent<CardScript>();
				if (script.cardId != cardId) {
					continue;
				}
				mLstCardGo.Remove(cardGo);
				mLstCardGo.Insert(i, cardGo);
				break;
			}
		}
		LayoutCardList();
	}

	/// <summary>
	/// Returns ids in reverse list order: 12 down to 0.
	/// </summary>
	public List<int> GetListCardIdBinh() {
		List<int> lstCardIdBinh = new List<int>();
		for (int i = mLstCardGo.Count - 1; i >= 0; i--) {
			GameObject go = mLstCardGo[i];
			CardScript script = go.GetComponent<CardScript>();
			lstCardIdBinh.Add(script.cardId);
		}
		return lstCardIdBinh;
	}

	/// <summary>
	/// Returns list order unchanged when checkThangTrang reports a state other than 8; otherwise
	/// each row in list order is rebuilt as the checker's mLstCardId followed by the row's
	/// remaining cards.
	/// </summary>
	public List<int> GetListCardIdBinh2() {
		List<int> lstCardIdBeforeReOrder = new List<int>();
		for (int i = 0; i < mLstCardGo.Count; i++) {
			GameObject go = mLstCardGo[i];
			CardScript script = go.GetComponent<CardScript>();
			lstCardIdBeforeReOrder.Add(script.cardId);
		}

		List<int> lstCardIdCheck = new List<int>();
		lstCardIdCheck.AddRange(lstCardIdBeforeReOrder.GetRange(8, 5));
		lstCardIdCheck.AddRange(lstCardIdBeforeReOrder.GetRange(3, 5));
		lstCardIdCheck.AddRange(lstCardIdBeforeReOrder.GetRange(0, 3));
		MaubinhChiChecker.ChiStatus statusThangTrang = MaubinhChiChecker.checkThangTrang(lstCardIdCheck);
		if (statusThangTrang.mBinhState != 8) {
			return lstCardIdBeforeReOrder;
		}

		List<List<int>> lstChiNguyenBeforeSort = new List<List<int>>();
		List<int> lstChiTopNguyenBeforeSort = new List<int>();
		for (int i = 0; i <= 2; i++) {
			GameObject go = mLstCardGo[i];
			CardScript script = go.GetComponent<CardScript>();
			lstChiTopNguyenBeforeSort.Add(script.cardId);
		}
		lstChiNguyenBeforeSort.Add(lstChiTopNguyenBeforeSort);

		List<int> lstChiMiddleNguyenBeforeSort = new List<int>();
		for (int i = 3; i <= 7; i++) {
			GameObject go = mLstCardGo[i];
			CardScript script = go.GetComponent<CardScript>();
			lstChiMiddleNguyenBeforeSort.Add(script.cardId);
		}
		lstChiNguyenBeforeSort.Add(lstChiMiddleNguyenBeforeSort);

		List<int> lstChiBottomNguyenBeforeSort = new List<int>();
		for (int i = 8; i <= 12; i++) {
			GameObject go = mLstCardGo[i];
			CardScript script = go.GetComponent<CardScript>();
			lstChiBottomNguyenBeforeSort.Add(script.cardId);
		}
		lstChiNguyenBeforeSort.Add(lstChiBottomNguyenBeforeSort);

		List<int> lstChiSorted = new List<int>();
		foreach (List<int> chiCardId in lstChiNguyenBeforeSort) {
			MaubinhChiChecker.ChiStatus status = MaubinhChiChecker.checkChi(chiCardId);
			lstChiSorted.AddRange(status.mLstCardId);
			List<int> lstChuaMo = new List<int>();
			foreach (int cardId in chiCardId) {
				if (status.mLstCardId.Contains(cardId) == false) {
					lstChuaMo.Add(cardId);
				}
			}
			// Comparator reports a as smaller whenever a ≤ 3; otherwise it orders ids by
			// descending value (b − a).
			lstChuaMo.Sort(delegate (int a, int b) {
				if (a <= 3) {
					return -1;
				} else {
					return b - a;
				}
			});
			lstChiSorted.AddRange(lstChuaMo);
		}

		return lstChiSorted;
	}

	/// <summary>
	/// Destroys the cards and hides the name sprites; the sprites themselves are kept for reuse,
	/// and the null check allows a call before Start.
	/// </summary>
	public void Reset() {
		foreach (GameObject go in mLstCardGo) {
			Destroy(go);
		}
		mLstCardGo.Clear();

		foreach(GameObject go in arrGoChiName){
			if(go != null){
				go.SetActive(false);
			}
		}
	}

	/// <summary>
	/// chi 1 flips cards 8–12, chi 2 cards 3–7 and chi 3 cards 0–2; any other chi only darkens and
	/// re-depths.
	/// </summary>
	public void ShowCard(List<int> arrCardId, int chi) {
		if (mLstCardGo == null || mLstCardGo.Count != 13) {
			return;
		}

		int depth = DEPTH_START;
		foreach(GameObject card in mLstCardGo){
			CardScript script = card.GetComponent<CardScript>();
			// Face-down cards with id -1, as left by FlipDownToCompareChi, get no overlay.
			if(script.cardId >= 0){
				script.ShowBlackOverlay(true);
			}
			script.SetDepth(depth);
			depth += DEPTH_STEP;
		}

		if(chi == 1 && arrCardId.Count >= 5){
			for (int i = 8; i <= 12; i++) {
				GameObject go = mLstCardGo[i];
				CardScript script = go.GetComponent<CardScript>();
				script.FlipToCardId(arrCardId[i-8]);
				// depth continues from 50 + 13·4 = 102, so flipped cards draw above all others and
				// above DEPTH_TOP_MOST.
				script.SetDepth(depth);
				depth += DEPTH_STEP;
			}	
		}

		if(chi == 2 && arrCardId.Count >= 5){
			for (int i = 3; i <= 7; i++) {
				GameObject go = mLstCardGo[i];
				CardScript script = go.GetComponent<CardScript>();
				script.FlipToCardId(arrCardId[i - 3]);
				script.SetDepth(depth);
				depth += DEPTH_STEP;
			}
		}

		if(chi == 3 && arrCardId.Count >= 3){
			for (int i = 0; i <= 2; i++) {
				GameObject go = mLstCardGo[i];
				CardScript script = go.GetComponent<CardScript>();
				script.FlipToCardId(arrCardId[i]);
				script.SetDepth(depth);
				depth += DEPTH_STEP;
			}
		}
	}

	/// <summary>
	/// arrCardId must hold at least 13 ids, since List indexing past its end throws; flipped cards
	/// get depths 102 to 150.
	/// </summary>
	public void ShowCard(List<int> arrCardId) {
		if (mLstCardGo == null || mLstCardGo.Count != 13) {
			return;
		}

		int depth = DEPTH_START;
		foreach(GameObject card in mLstCardGo){
			CardScript script = card.GetComponent<CardScript>();
			if(script.cardId >= 0){
				script.ShowBlackOverlay(true);
			}
			script.SetDepth(depth);
			depth += DEPTH_STEP;
		}

		for(int i = 0; i <= 12;i++) {
			GameObject card = mLstCardGo[i];
			CardScript script = card.GetComponent<CardScript>();
			script.FlipToCardId(arrCardId[i]);
			script.SetDepth(depth);
			depth += DEPTH_STEP;
		}
	}

	/// <summary>
	/// Leaves edit mode through ToggleArrange first, so the done layout is applied before every id
	/// becomes -1.
	/// </summary>
	public void FlipDownToCompareChi() {
		if (mInEditMode) {
			ToggleArrange();
		}

		foreach (GameObject go in mLstCardGo) {
			CardScript script = go.GetComponent<CardScript>();
			script.SetCardId(-1);
		}
		SetDarkGreyCardOverlay();
	}

	/// <summary>
	/// Scales a screen-pixel delta to a 640-unit screen height, e.g. Screen.height 1280 turns a 10
	/// px move into 5 units.
	/// </summary>
	public float AdjustScreenTouchValue(float input) {
		return input * (640f / Screen.height * 1f);
	}

	/// <summary>
	/// Moves the card directly with the touch; assigning a Vector2 sets the local z to 0.
	/// </summary>
	public void OnDragCard(GameObject go, Vector2 delta) {
		if (!mInEditMode || mThangTrang) { 
			return;
		}
		Vector3 pos = go.transform.localPosition;
		go.transform.localPosition = new Vector2(pos.x + AdjustScreenTouchValue(delta.x), pos.y + AdjustScreenTouchValue(delta.y));
		onDragCard = true;
	}

	public void OnPressCard(GameObject go, bool press) {
		if (!mInEditMode) {
			return;
		}
		if (press) {
			CardScript script = go.GetComponent<CardScript>();
			// Depth 100 is above every laid-out card (at most 98), so the pressed card draws on
			// top while dragged.
			script.SetDepth(DEPTH_TOP_MOST);
		}
		if (onDragCard) {
			if (!press) {
				onDragCard = false;
				OnDragCardEnd(go);
			}
		}
	}

	/// <summary>
	/// Finds the first other card whose centre lies inside the dropped card's rect and swaps the
	/// two in the list; with no such card the layout call snaps the card back.
	/// </summary>
	public void OnDragCardEnd(GameObject goDrag) {
		CardScript script = goDrag.GetComponent<CardScript>();
		Rect card = script.GetCardRect();

		GameObject goDropTarget = null ;
		foreach(GameObject go in mLstCardGo) {
			CardScript target = go.GetComponent<CardScript>();
			// Cards are matched by cardId, so a card sharing the dragged card's id is never a
			// target.
			if (script.cardId == target.cardId) {
				continue;
			}
			Rect cardTarget = target.GetCardRect();
			bool checkContain = card.Contains(new Vector2(cardTarget.x + cardTarget.width/2, cardTarget.y + cardTarget.height/2));
			if (checkContain) {
				goDropTarget = go;
				break;	
			}
		}
		if (goDropTarget != null) {			
			int indexDrag = 0;
			int indexTarget = 0;
			int i = 0;
			
			foreach(GameObject go in mLstCardGo) {
				if(goDrag == go) {
					indexDrag = i;
				} else if(goDropTarget == go) {
					indexTarget = i;
				}
				
				i++;
			}
			
			mLstCardGo.Remove(goDropTarget);
			mLstCardGo.Remove(goDrag);
			// Inserting at the lower index first keeps the higher index valid: drag 2 and target 9
			// leave 11 items, the target goes in at 2, then the dragged card at 9.
			if(indexTarget <indexDrag) {
				mLstCardGo.Insert(indexTarget, goDrag);
				mLstCardGo.Insert(indexDrag, goDropTarget);
			}
			else {
				mLstCardGo.Insert(indexDrag, goDropTarget);
				mLstCardGo.Insert(indexTarget, goDrag);
			}
			
			SoundMng.GetInstance().PlaySoundDanhBai();
		}
		LayoutCardList();
		CheckChi();
	}
}
