/*
 * Shows a chat room as a scrolling table: it loads pages of chat posts from the server, sizes each
 * cell, and builds cells with profile-tap and rescue (救援) reply actions. fetchDatas wraps
 * GetChatList with connection start and end plus a retry. GetChatList registers the request with
 * dataContainer.Cm and drops responses once the connection is flagged as cancelled.
 * calculateHeight fills mHeights for the loaded range, and getCellSize and createCell read it by
 * offset from mIndexDatasTail. Subclasses supply the chat type, place id and help flag.
 */
using UnityEngine;
using System;
using CalreTo.LordeNo;
using LitJson.CalreTo;

public abstract class ChatTableViewBase : TableViewExtend {

	/// <summary>
	/// Heights indexed by index - mIndexDatasTail; stays null until calculateHeight runs with a
	/// BasicPost prefab.
	/// </summary>
	private float[] mHeights;

	protected abstract int cGetChatType { get; }
	protected abstract long cPlaceId { get; }
	protected abstract bool cIsHelp { get; }

	/// <summary>
	/// Copied from every chat-list response's FlgNewStamp, even a response that arrives after
	/// cancellation.
	/// </summary>
	protected bool cIsNewStamp { get; private set; }

	/// <summary>
	/// Place id captured by prepareResume, so isResumePrepared can refuse a resume after the place
	/// has changed.
	/// </summary>
	protected long mResumePlaceId { get; private set; }

	//救援に返信しようとしている最中かどうかを示すフラグ
	protected bool m_IsHelping{get; private set; }

	protected override long getDataId(System.Object data) {
		
		ChatContainer chat = data as ChatContainer;

		// Entries that are not ChatContainer get long.MinValue as their id.
		return chat != null ? chat.chat_id : long.MinValue;
	}

	protected override void fetchDatas(int getType, long id, int count, Action <System.Object[]> complete) {

		Action func = null;
		// func refers to itself so that getConnectionError(func) can rerun the whole request,
		// startConnection included.
		func = delegate {

			this.startConnection();

			GetChatList(
				cGetChatType, getType, id, cPlaceId, count,
				delegate(GetChatListResponse res) {
					
					// The task is finished before the result code is checked, so every code closes
					// it.
					dataContainer.Cm.finish();

					this.endConnection();
					
					// After roomIsDeleted, code 5 also fails the nonzero check below, so complete
					// is not called.
					if (res.Rescode == 5) {
						
						this.roomIsDeleted();
					}
						
					if (res.Rescode != 0) {
						
						return;
					}
					
					complete(res.ChatList.ToArray());
				},
				this.getConnectionError(func)
			);
		};

		func();
	}
	
	protected virtual void roomIsDeleted() {
	}

	private void GetChatList(int chatType, int chatGetType, long chatId, long roomId, int limit, Action<GetChatListResponse> success, RpcoderErrorHandler error) {
		
		// Set by the third callback when isConnectionCancelled is true; once set, the response
		// handler skips its popups and success.
		var connectionCancelled = false;

		dataContainer.Cm.setTask(
			dataContainer.Con.GetChatList(
				chatType, chatGetType, chatId, roomId.ToString(), 0, limit,
				delegate(GetChatListResponse res) {
				
					cIsNewStamp = res.FlgNewStamp;

					if (connectionCancelled != true) {
	
						// The update popups only offer a scene change; success still runs
						// afterwards, and the nonzero code makes fetchDatas discard the list.
						if (res.Rescode == ResponseCode.RESOURCE_UPDATE) {

							string message = "新しい配信データがあります。\nロードするためにホームに戻ります。";
							Action go_home = delegate {
								MainMenu.GetInstance().ChangeSceneFade("MyPage");
							};
							new PopupMessage.Builder()
							.setText(message)
							.addButton(PopupButton.typeOk, delegate(PopupMessage x){go_home();x.close();})
							.setErrorPop(true)
							.open();
							
						} else if (res.Rescode == ResponseCode.SERVER_UPDATE) {
							
							string message = "新しい配信データがあります。\nロードするためにタイトルに戻ります。";
							Action go_title = delegate {
								MainMenu.GetInstance().ChangeSceneFade("Title");
							};
							new PopupMessage.Builder()
							.setText(message)
							.addButton(PopupButton.typeOk, delegate(PopupMessage x){go_title();x.close();})
							.setErrorPop(true)
							.open();
						}
						
						success(res);
					}
				},
				error, delegate {
					
					if (isConnectionCancelled == true) {

						connectionCancelled = true;
					}
					
				}, WaitIcon.Progress
			)
		);
	}
	
	protected void AlreadyFriendBattle()
	{
		
		new PopupMessage.Builder()
			.setText("すでにルームを作成しています。")
			.addButton(PopupButton.typeOk, null)
			.open();
	}


	protected void prepareResume() {

		base.prepareResume();

		// Recorded after the base preparation.
		mResumePlaceId = cPlaceId;
	}

	protected bool isResumePrepared() {
		// Prepared at place 10 but now at place 12 gives false, even if the base is ready.
		return base.isResumePrepared() && mResumePlaceId == cPlaceId;
	}

	protected override void initGlyphCache() {
		
		// Glyphs for the fixed time and status labels are registered up front at sizes 15 and 20.
		GlyphCache.instance.add(15, "0123456789残り分秒救援不可済み");
		GlyphCache.instance.add(20, "0123456789日時間分前");
	}
	
	protected override void setGlyphCache(object data) {
		
		ChatContainer chat = data as ChatContainer;

		if (chat != null) {
			
			// Names are cached at size 25 and messages at size 20.
			GlyphCache.instance.add(25, chat.name);
			GlyphCache.instance.add(20, chat.message);
		}
	}

	protected override void onUpdateTime(int index, double elapsed) {

		ChatContainer chat = getData(index) as ChatContainer;
		
		if (chat != null) {

			// Each counter is cut by elapsed truncated to whole units, so an elapsed of 0.9
			// subtracts nothing; neither counter is clamped at zero.
			chat.time_ago -= (long)elapsed;
			chat.time_limit -= (long)elapsed;
		}
	}


	protected void calculateHeight() {

		BasicPost cell = m_PrefabCell as BasicPost;
		
		if (cell != null) {
			
			cell.prepareCalculateHeight();

			// With tail 5 and head 12 the array has 7 entries, covering indices 5 to 11; entries
			// whose data is not a chat stay 0.
			mHeights = new float[mIndexDatasHead - mIndexDatasTail];
			
			for (int i = mIndexDatasTail; i < mIndexDatasHead; i++) {

				ChatContainer chat = getData(i) as ChatContainer;
				
				if (chat != null) {

					mHeights[i - mIndexDatasTail] = BasicPost.calculateHeight(chat.message);
				}
			}
		}
	}
	
	// 複数の高さの違うセルを配置する時は、override でインデクスから高さを返してあげる必要がある。
	protected override float getCellSize(int index) {

		// Indices outside the loaded range use the extend cell's height.
		if (index < mIndexDatasTail || mIndexDatasHead <= index) {

			return m_PrefabExtendCell.m_Pivot.height;
		}
		
		if (mHeights != null) {
			
			int i = index - mIndexDatasTail;
			
			if (0 <= i && i < mHeights.Length) {
				
				return mHeights[i];
			}
		}

		// Used when no height was precomputed: stamp posts get 265, and all other posts get the
		// prefab height.
		ChatContainer chat = getData(index) as ChatContainer;

		if (chat != null)
		{
			if (chat.stamp_name != string.Empty)
			{
				return 265.0f;
			}
		}

		return m_PrefabCell.m_Pivot.height;
	}
	
	private void CreateMyCell(BasicPost derived, ChatContainer data) {	
		
		// The user's own post has its face on the right and a face tap that opens their own
		// profile, with no help callback.
		derived.Set(
			data,
			BasicPost.FaceSide.Right,
			delegate {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("MyProfileMenu", null);
			},
			null, cIsHelp
		);
	}

	private void CreateOtherCell(BasicPost derived, ChatContainer data, int index)
	{

		Action faceTapCallback = delegate {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The profile is opened by the poster's user_id captured from data.
			MyPageTransControl.Instance.Trans("OtherProfileMenuID", data.user_id);
		};
	
		Action helpCallback = delegate {

			// Stops before the confirmation popup when hp is below 1, since a reply costs 1 LP.
			if (dataContainer.UserBase.hp < 1.0f)
			{
				new PopupMessage.Builder().setText("LPが不足しているので救援する事ができません。\n救援にはLPが1必要です。").open();
				return;
			}

			Action help_answer = delegate {

				Action func = null;
				// Self-reference lets PopupError.GetHandler(func) resend the answer.
				func = delegate {
					
					WaitIcon.Go(0.8f);

					dataContainer.Cm.setTask(
					    dataContainer.Con.AnswerForGvgSupport(
							data.chat_id,
							delegate(AnswerForGvgSupportResponse res)
							{
								WaitIcon.Stop();
								dataContainer.Cm.finish();
								Debug.Log("AnswerForGvgSupport Complete.\n");

								PopupMessage.Builder builder = new PopupMessage.Builder();
								switch (res.Rescode)
								{
									case 0:

										// A value of -1 means no reward of that kind; money is
										// checked before tickets.
										if (res.GetMoney != -1)
										{
											builder.setText("救援を送りました。\n救援報酬としてユニとポイントを獲得しました。");
										}
										else if (res.GetTicket != -1)
										{
											builder.setText("救援を送りました。\n救援報酬としてチケットとポイントを獲得しました。");
										}
										else
										{
											builder.setText("救援を送りました。");
										}
										
										dataContainer.SetUserBase(res.UserBase[0]);
										dataContainer.SetHelpAnswered(data.chat_id);
										// The cell is looked up again by the captured index to
										// mark it answered.
										BasicPost chp = this.getCell(index) as BasicPost;
										if (chp != null)
										{
											chp.SetAnsewerd();
										}
										
										break;
										
									case ServerConst.GVG_ANSEWER_SUPPORT_ANSWERD:
										
										builder.setText("すでに救援を送っています。");
										dataContainer.SetHelpAnswered(data.chat_id);
										chp = this.getCell(index) as BasicPost;
										if (chp != null)
										{
											chp.SetAnsewerd();
										}
										
										break;
										
									case ServerConst.GVG_ANSEWER_SUPPORT_CLEARED:
										
										// The battle has ended, so the post is marked not answered
										// and its time limit is zeroed in both data and cell.
										builder.setText("すでにバトルは終了しています。");
										dataContainer.SetHelpNotAnswered(data.chat_id);
										data.time_limit = 0;
										chp = this.getCell(index) as BasicPost;
										if (chp != null)
										{
											chp.m_HelpLimit = 0;
										}

										break;
										
									case ServerConst.GVG_NO_PRIVILEGE:
										
										builder.setText("ギルドバトル開始時に\nギルドに所属していなかったため\n救援を送ることができません。");
										break;
										
									default:
										
										builder.setText("通信に失敗しました。");
										break;
								}
								// m_IsHelping clears only when the result popup's OK is pressed.
								builder.addButton(PopupButton.typeOk, delegate(PopupMessage x2) { x2.close(); m_IsHelping=false; }).open();
							},
							PopupError.GetHandler(func),
							delegate
							{
							},
							WaitIcon.Progress
						)
					);
				};
				
				func();				
			};

			//救援に返信しようとしている最中にした
			m_IsHelping = true;

			new PopupMessage.Builder()
				.setText("[ff0000]LP[000000]を[ff0000]1[000000]消費して\n[ff0000]" + data.name + "[000000]さんに救援を送りますか？")
				.addButton(PopupButton.typeNo, delegate(PopupMessage x){x.close(); m_IsHelping=false;})
				.addButton(PopupButton.typeYes, delegate(PopupMessage x){x.delayClose();help_answer();})
				.open();
		};
		
		derived.Set(
			data,
			BasicPost.FaceSide.Left,
			faceTapCallback,
			helpCallback,
			cIsHelp
		);
	}

	protected override MonoBehaviour createCell(int index, MonoBehaviour cell) {

		// A cell from the base class wins; a BasicPost is built from the prefab cache only when
		// the base returns null.
		MonoBehaviour mb = base.createCell(index, cell);

		if (mb != null) {

			return mb;
		}

		BasicPost chp = mPrefabCache.instantinate(m_PrefabCell, cell) as BasicPost;

		if (chp == null) {

			return chp;
		}

		ChatContainer chat = getData(index) as ChatContainer;

		if (chat == null) {
			return chp;
		}
		
		
		// Posts whose user_id matches the logged-in user are built as the user's own posts.
		if (chat.user_id == dataContainer.UserBase.user_id) {

			CreateMyCell(chp, chat);
		} else {
	
			CreateOtherCell(chp, chat, index);
		}

		// A precomputed height is applied only when the index falls inside mHeights.
		if (mHeights != null) {
			
			int i = index - mIndexDatasTail;
			
			if (0 <= i && i < mHeights.Length) {

				chp.setHeight(mHeights[i]);
			}
		}

		return chp;
	}

}
