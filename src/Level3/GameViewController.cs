/*
 * Runs one level as a fixed sequence of drag-and-drop steps on a main bowl armature. Scissors,
 * powder, glue and a stir spoon come first, then the mix is poured into five small bowls, the
 * player picks a color set and pours five colorants, and the bowls are emptied into a mixing
 * machine. Each step's completion callback reveals the next tool and its hand tip, so StartGame
 * must run first and the order cannot be skipped. Shared counters (stir step, pour and bowl-pour
 * counts, selected color index) carry progress between hover callbacks. Tools are looked up by
 * name in allToolsDic, which SetupTools fills.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Level3
{
	public class GameViewController : BaseGameViewController {
		public Transform firstView;
		public Transform secondView;

		public Transform smallBowlsParent;

		public Bone2D.Armature pourArmature;
		public Bone2D.Armature mixMachineArmature;
		public SpriteTouch mixMachineStartWorkBtn;
		public LevelStartStory story;
		public LevelFinishStory finishStory;
		/// <summary>
		/// Running tween that winds the main animator speed down to zero after stirring stops. It
		/// is non-null only while that wind-down runs, and OnComplete clears it.
		/// </summary>
		Tweener endStirTween;

		/// <summary>
		/// Sprite switcher on the spoon, cached on first stir hover. Display index 1 marks
		/// "currently stirring" and 0 marks idle; StopStir and OnToolStirSpoonHover both key off
		/// this value.
		/// </summary>
		DisplaySpriteFrames stirSpoonDisplay{ get; set; }

		/// <summary>
		/// 当前搅动步骤
		/// </summary>
		int currentStirStepIndex = 1;
		/// <summary>
		/// Sum of scaleDelta times Time.timeScale over every stir hover call that had a step slot
		/// to show. It is divided by the step count to get progress.
		/// </summary>
		float stirTotalDelta{ get; set; }

		UIToolCompleteCheck nowColorClickTool{ get; set; }

		/// <summary>
		/// Sibling index of the chosen color entry. It picks sprite names and slot names such as
		/// "color_{index}_5" and "rainbow_color_{index}_{n}".
		/// </summary>
		int currentSelectedIndex{ get; set; }

		/// <summary>
		/// Counts finished colorant pours. The fifth one hides the small bowls and brings in the
		/// mixing machine.
		/// </summary>
		int pourDoneCount { get; set; }
		/// <summary>
		/// Index of the next small bowl whose contents are loaded into SmallBowlTool. It runs 0 to
		/// 4, and reaching 5 hands over to the machine button.
		/// </summary>
		int smallBowlPourCount{ get; set; }

		/// <summary>
		/// Color slot filled by the previous small-bowl pour, faded out when the next pour starts.
		/// </summary>
		Bone2D.Slot lastColorSlot{ get; set; }

		void Awake () {
			StartCoroutine (SetupTransform ());
		}
		IEnumerator SetupTransform()
		{
			// Waits until the end of the first frame before configuring the three armatures.
			yield return new WaitForEndOfFrame ();
			SetupTransform (mixMachineArmature, false);
			SetupTransform (pourArmature, false);
			SetupTransform (mainArmature, false);
		}
		protected override void Start () {
			base.Start ();
		}
		void SetupTools()
		{
			// Paired by index with triggersName below, so both arrays must stay the same length
			// and order. All five pour-color tools share the single PourColorTarget name.
			string[] allToolsName = new string[] {
				"PowderTool",
				"ScissorTool",
				"GlueTool",
				"StirSpoonTool",
				"1PourColorTool",
				"2PourColorTool",
				"3PourColorTool",
				"4PourColorTool",
				"5PourColorTool",
				"SmallBowlTool",
			};
			string[] triggersName = new string[] {
				"StarchTarget",
				"PowderCornerTarget",
				"GlueTarget",
				"StirTarget",
				"PourColorTarget",
				"PourColorTarget",
				"PourColorTarget",
				"PourColorTarget",
				"PourColorTarget",
				"SmallBowlTarget",
			};
			SetupCollisionTriggerToolTarget (allToolsName, triggersName);
		}
		public void StartGame()
		{
			// Configures every small bowl before any timed reveal begins.
			foreach (Transform item in smallBowlsParent) {
				SetupTransform (item,false);
			}
			// The bowl appears after 0.5 s and the first two tools after 1 s. Tool setup therefore
			// happens before the tools are shown.
			StartCoroutine (DelayCallBack (0.5f, delegate {
				SetupTools();
				ShowTransform (mainArmature, null, false);
				AudioManager.Instance.PlaySoundEffect ("bowl_in");
			}));
			StartCoroutine (DelayCallBack (1, delegate {
				// Blocks input while the tools animate in. The block is removed only in the
				// scissor's show callback, so the hand tip and voice line play once both tools are
				// visible.
				BlockLayer.Show("BlockLayer2");
				string firstToolName = "PowderTool";
				ShowTransform (allToolsDic [firstToolName],null,true);
				string nextToolName = "ScissorTool";
				ShowTransform (allToolsDic [nextToolName], delegate {
					BlockLayer.Remove();
					LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip(allToolsDic [nextToolName]);
					AudioManager.Instance.PlaySoundEffect("Vo/5");
				},true);
			}));
			// Starts the stir clip frozen at speed 0. Stir hovers set the speed to 1, and StopStir
			// tweens it back to 0, so the clip only advances while stirring.
			mainArmature.animator.Play ("2work");
			mainArmature.animator.speed = 0;
		}
		void OnToolsStart(CollisionTriggerTool tool)
		{
			if ("GlueTool" == tool.name) {
				
			} else if ("StirSpoonTool" == tool.name) {
				Messenger.DispatchEvent ("event_show_progress_indicator", tool.name);
			}
		}
		void OnToolsEnd(CollisionTriggerTool tool)
		{
			Bone2D.Armature toolArmature = tool.GetComponentInChildren<Bone2D.Armature> ();
			if ("GlueTool" == tool.name) {
				toolArmature.PlayAnimation ("1_standby");
			}else if ("StirSpoonTool" == tool.name) {
				StopStir (true);
			}
		}
		void StopStir(bool end)
		{
			// Acts only while the spoon shows its active frame. Repeated calls while idle do
			// nothing, so hover-out and tool-end can both call this safely.
			if (stirSpoonDisplay && stirSpoonDisplay.displayIndex == 1) {
				AudioManager.Instance.StopMusicByPath ("stir");
				mainArmature.GetComponentInChildren<ParticleSystem> ().Stop ();
				stirSpoonDisplay.displayIndex = 0;
				// Starts a one-second wind-down only if none is already running, so overlapping
				// stops do not stack tweens.
				if (null == endStirTween) {
					endStirTween = DOTween.To (() => mainArmature.animator.speed, (speed) => mainArmature.animator.speed = speed, 0, 1)
					.OnComplete(delegate {
						endStirTween = null;
					});
				}
				// Hover-out passes false and keeps the progress indicator visible so stirring can
				// resume. Only the final stop or tool release hides it.
				if (end) {
					Messenger.DispatchEvent ("event_hide_progress_indicator");
				}
			}
		}

		public void OnToolScissorHover(CollisionTriggerTool tool)
		{
			Bone2D.Armature toolArmature = tool.GetComponentInChildren<Bone2D.Armature> ();
			CommonToolLogicManager.Instance.HandleMoveToTarget(tool,delegate {
				AudioManager.Instance.PlaySoundEffect("scissors");
				AudioManager.Instance.PlaySoundEffect("scissors",1f,0.5f);
				AudioManager.Instance.PlaySoundEffect("scissors",1f,1);
				// Once the cutting animation ends, the collider's parent jumps by (1, -1) while
				// spinning 360 degrees over 0.5 s, then is deactivated.
				toolArmature.PlayAnimation("2_work",delegate {
					LevelPageManager.Instance.PlayRandomSoundImmediately();
					tool.currentCollider.transform.parent.DOJump(new Vector3(1,-1,0),5,1,0.5f,false)
						.SetRelative()
						.OnComplete(delegate {
					tool.currentCollider.transform.parent.gameObject.SetActive(false);
				})
	;
					tool.currentCollider.transform.parent.DORotate(new Vector3(0,0,360),0.5f)
						.SetRelative();
				},0);
				// The scissor drifts up-left for 1.6 s. When that drift ends, the powder tool
				// becomes the active step.
				tool.transform.DOMove(new Vector3(-0.5f,0.5f,0),1.6f,false)
					.SetRelative()
					.OnComplete(delegate {

					HideTransform(tool);
					CollisionTriggerTool powderTool = allToolsDic ["PowderTool"].GetComponent<CollisionTriggerTool> ();
					// Turns raycasts on for the powder image so it starts receiving pointer input
					// only after the scissor step ends.
					powderTool.GetComponent<Image> ().raycastTarget = true;
					LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip (powderTool);
					AudioManager.Instance.PlaySoundEffect("Vo/6",1,0.5f);
				});
			},0.5f);
		}

		public void OnToolPowderHover(CollisionTriggerTool tool)
		{
			Transform collider = tool.currentCollider.transform;

			// The pour handler moves the tool by handleMoveOffset, tilts it by pourRotation,
			// sweeps it 8 times between the offsets for 5 s, and fades in the collider's slot.
			CommonToolLogicManager.PourHandleConfig config = new CommonToolLogicManager.PourHandleConfig ();
			config.handleMoveOffset = new Vector3 (-1, 1, 0);
			config.startOffset = new Vector2 (-0.5f, 1);
			config.endOffset = new Vector2 (.5f, 1.5f);
			config.fadeSlot = collider.GetComponentInParent<Bone2D.Slot> ();
			config.enableScaleSlot = true;
			config.horizontalMoveLoopCount = 8;
			config.pourRotation = -56;
			config.pourAnimTime = 5;
			config.pourSoundName = "add_powder";
			config.pourStartCallBack += delegate {
			};
			// After a 0.3 s pause, the powder tool is hidden and the glue tool is revealed with
			// its hand tip.
			config.pourDoneCallBack += delegate {
				StartCoroutine (DelayCallBack (0.3f, delegate {
					LevelPageManager.Instance.PlayRandomSoundImmediately();
					HideTransform(tool,delegate {
						string nextToolName = "GlueTool";
						ShowTransform (allToolsDic [nextToolName], delegate {
							LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip(allToolsDic [nextToolName]);
						},true);
					},true);
				}));
			};
			CommonToolLogicManager.Instance.HandleMoveToTargetAndPour (tool,config);
		}

		public void OnToolGlueHover(CollisionTriggerTool tool)
		{
			Transform collider = tool.currentCollider.transform;
			Bone2D.Armature toolArmature = tool.GetComponentInChildren<Bone2D.Armature> ();
			// The glue opens on hover, plays "3_glue_in" when pouring begins, and closes when it
			// ends. OnToolsEnd resets it to standby if the drag is released.
			toolArmature.PlayAnimation ("2_glue_open");

			CommonToolLogicManager.PourHandleConfig config = new CommonToolLogicManager.PourHandleConfig ();
			config.handleMoveOffset = new Vector3 (1.5f, 0.1f, 0);
			config.startOffset = new Vector2 (.3f, .1f);
			config.endOffset = new Vector2 (.3f, .5f);
			config.fadeSlot = collider.GetComponentInParent<Bone2D.Slot> ();
			config.horizontalMoveLoopCount = 8;
			config.pourAnimTime = 5;
			config.enableScaleSlot = true;
			// Start position and scale for the scaled-in glue slot, so it grows from a flattened
			// shape near the bowl's center.
			config.slotStartPosition = new Vector2 (-0.05f, -0.13f);
			config.slotStartScale = new Vector2 (0.9f, 0.32f);
			config.pourLoopSoundName = "add_glue";
			config.pourStartCallBack += delegate {
				toolArmature.PlayAnimation("3_glue_in");
			};
			config.pourDoneCallBack += delegate {	
				toolArmature.PlayAnimation("4_glue_cloes");
				StartCoroutine (DelayCallBack (0.3f, delegate {
					LevelPageManager.Instance.PlayRandomSoundImmediately();
					HideTransform(tool,delegate {
						// Glue completion chains to the stir spoon, the last step on the main
						// bowl.
						string nextToolName = "StirSpoonTool";
						ShowTransform (allToolsDic [nextToolName], delegate {
							LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip(allToolsDic [nextToolName]);
						},true);
					},true);
				}));
			};
			CommonToolLogicManager.Instance.HandleMoveToTargetAndPour (tool,config);
		}

		public void OnToolStirSpoonHoverOut(CollisionTriggerTool tool)
		{
			StopStir (false);
		}

		public void OnToolStirSpoonHover (CollisionTriggerTool tool) {
			float scaleDelta = 0.01f;
			HandleTarget data = tool.GetComponent<HandleTarget> ();
			// On the first hover, counts the consecutive "step_N" slots from currentStirStepIndex
			// upward into userFloat and stops at the first missing slot. With step_1 to step_4
			// present, it adds 4.
			if (null == data) {
				data = tool.gameObject.AddComponent<HandleTarget> ();
				Bone2D.Slot temp = null;
				int i = currentStirStepIndex;
				do {
					temp = mainArmature.GetSlot ("step_" + i);
					if (temp) {
						data.userFloat++;
					}
					i++;
				} while (temp != null);
			}
			Transform collider = tool.currentCollider.transform;
			// Hides the hint arrow under the target once stirring begins.
			Transform nextStepTip = collider.Find ("Arrow");
			if (nextStepTip) {
				nextStepTip.gameObject.SetActive (false);
			}

			if (null == stirSpoonDisplay) {
				stirSpoonDisplay = tool.GetComponentInChildren<DisplaySpriteFrames> ();
			}
			// On the idle-to-active transition only, starts the looping stir sound and the bowl
			// particles. Later hover frames skip this.
			if (stirSpoonDisplay.displayIndex == 0) {
				stirSpoonDisplay.displayIndex = 1;
				AudioManager.Instance.PlayMusic ("stir", 1,true,false);
				mainArmature.GetComponentInChildren<ParticleSystem> ().Play ();
			}
			// Cancels any wind-down still in progress before forcing full speed, so the tween
			// cannot keep pulling the speed toward 0.
			if (null != endStirTween) {
				endStirTween.Kill (true);
			}
			mainArmature.animator.speed = 1;

			// Each call fades out the previous step slot and grows the current one by scaleDelta.
			// When the current slot is fully displayed, its callback advances
			// currentStirStepIndex. For index 1 this looks up "step_0"; if that slot is missing,
			// nothing is erased.
			Bone2D.Slot slot = mainArmature.GetSlot ("step_" + currentStirStepIndex);
			Bone2D.Slot preSlot = null;
			if (currentStirStepIndex > 0) {
				preSlot = mainArmature.GetSlot ("step_" + (currentStirStepIndex - 1));
			}
			if (preSlot && slot) {
				CommonToolLogicManager.Instance.HandleEraseSlot (preSlot, null, scaleDelta);
			}

			if (slot) {
				CommonToolLogicManager.Instance.HandleDisplaySlot (slot, delegate {
					currentStirStepIndex++;
				}, scaleDelta);

				// Progress equals stirTotalDelta divided by the step count. With 4 steps at
				// timeScale 1, each call adds 0.01, so progress reaches 1.0 after 400 calls.
				stirTotalDelta += scaleDelta*Time.timeScale;

				float progress = stirTotalDelta / data.userFloat;
				Messenger.DispatchEvent ("event_set_progress_indicator_progress", tool.name, progress);
			} else {
				// No slot exists for the current index, so every step has been shown. The spoon's
				// drag is disabled and the spoon is sent back. It is hidden only when that return
				// tween finishes, and the pour-to-bowls stage starts after that.
				StopStir (true);
				tool.SetDragEnable (false);
				tool.drager.BackPosition ();
				tool.drager.OnTweenOverActionOnce += delegate(UGUIDrag obj) {
					HideTransform(tool,delegate {
						StartPourMix();
					},true);
				};
				LevelPageManager.Instance.PlayRandomSoundImmediately ();
				LevelPageManager.Instance.PlayQuanpingsmallParticleAt (collider);
			}
			// Every hover call also erases the starch and glue slots at half the step rate, so
			// those layers fade as the mix forms.
			CommonToolLogicManager.Instance.HandleEraseSlot (mainArmature.GetSlot ("starch"), null, scaleDelta / 2);
			CommonToolLogicManager.Instance.HandleEraseSlot (mainArmature.GetSlot ("glue"), null, scaleDelta / 2);
		}

		void StartPourMix()
		{

			// Both views slide left by 7.68 units together. Only the second view's tween starts
			// the bowl pouring, so the two must keep the same delay and duration.
			firstView.transform.DOLocalMoveX (-7.68f, 1)
				.SetDelay(0.5f)
				.SetRelative ()
				.SetEase(Ease.Linear);
			secondView.transform.DOLocalMoveX (-7.68f, 1)
				.SetDelay(0.5f)
				.SetEase(Ease.Linear)
				.SetRelative ()
				.OnComplete(delegate {
					StartCoroutine (_StartPourMix ());
				});
		}
		IEnumerator _StartPourMix()
		{
			List<Vector3> paths = new List<Vector3> ();
			for (int i = 0; i < 5; i++) {
				// Each aim point lies 80% of the way from the pour armature to a bowl. The first
				// five children of smallBowlsParent must exist.
				paths.Add (Vector3.Lerp (pourArmature.transform.position, smallBowlsParent.GetChild (i).position, 0.8f));
			}

			for (int i = 0; i < 5; i++) {
				CommonToolLogicManager.PourHandleConfig config = new CommonToolLogicManager.PourHandleConfig ();
				// Reads paths[0] when the config is built. The start callback removes that entry,
				// so the next iteration aims at the next bowl. This relies on the previous pour
				// having started during the 0.8 s wait.
				config.targetPosition = paths [0];
				config.isMoveToTarget = true;
				float pourTime = 0.3f;
				config.pourAnimTime = pourTime;
				config.pourStartCallBack = delegate {
					// Only the first pour (5 entries left) starts the pour animation. 5 -
					// paths.Count maps 5, 4, 3… entries left to bowls 0, 1, 2….
					if (paths.Count == 5) {
						pourArmature.PlayAnimation ("2work");
					}
					Bone2D.Armature armature =  smallBowlsParent.GetChild (5-paths.Count).GetComponent<Bone2D.Armature> ();
					Bone2D.Slot whiteSlot = armature.GetSlot ("white_1");
					// The bowl's white layer starts at zero scale, then fades and grows to full
					// size over the pour time.
					whiteSlot.currentDisplay.transform.localScale = Vector3.zero;
					CommonToolLogicManager.DOFadeSlot(whiteSlot,Color.white ,pourTime);
					whiteSlot.currentDisplay.transform.DOScale(Vector3.one, pourTime);
					AudioManager.Instance.PlaySoundEffect("pour_paste",1f,0.1f);
					paths.RemoveAt (0);
				};
				CommonToolLogicManager.Instance.HandleMoveToTargetAndPour (pourArmature, config);
				// Skips the wait once every entry has been consumed.
				if (paths.Count > 0) {
					yield return new WaitForSeconds (0.8f);
				}
			}

			LevelPageManager.Instance.PlayRandomSoundImmediately ();
			LevelPageManager.Instance.PlayQuanpingsmallParticleAt (transform);
			// Blocks input for 0.5 s, then opens the color choice UI.
			BlockLayer.Show ("BlockLayer2");
			StartCoroutine (DelayCallBack (0.5f, delegate {
				LevelPageManager.Instance.uiController.ShowRainbowChooseUI();
				AudioManager.Instance.PlaySoundEffect("Vo/4");
				BlockLayer.Remove();
			}));
		}

		void OnColorClick(UIToolCompleteCheck tool)
		{
			nowColorClickTool = tool;
			// Enlarges the chosen entry's parent to 1.1 and shrinks every sibling under the
			// grandparent to 0.9. Clicking another entry re-highlights.
			foreach (var item in tool.transform.parent.parent.GetComponentsInChildren<UIToolCompleteCheck>()) {
				if (tool == item) {
					item.transform.parent.DOScale (Vector3.one*1.1f, 0.2f);
				} else {
					item.transform.parent.DOScale (Vector3.one*0.9f, 0.2f);
				}
			}
			currentSelectedIndex = tool.transform.parent.GetSiblingIndex ();

			// Maps the chosen sibling index to a shape index by adding 5. For example, sibling 2
			// gives shape 7.
			RoleManager.Instance.currentShapeIndex = currentSelectedIndex + 5;
			
			LevelPageManager.Instance.uiController.ShowNextStepBtn (delegate {
				LevelPageManager.Instance.uiController.HideRainbowChooseUI (nowColorClickTool.transform, delegate {
					StartAddColor();
				});
			});
			// Tags pour-color tools 1 to 5 with their number and reskins them from the rainbow
			// atlas. For selected index 2 and tool 3, this gives "colorant_2_3" and "color2_3".
			for (int i = 1; i <= 5; i++) {
				string toolName = i.ToString() + "PourColorTool";
				UGUIDrag dragTool = allToolsDic [toolName];
				HandleTarget handle = dragTool.gameObject.AddComponent<HandleTarget> ();
				handle.userInteger = i;

				Image colorImage = dragTool.transform.Find ("Display").GetComponent<Image> ();
				Image dropImage = dragTool.transform.Find ("Drop").GetComponent<Image> ();

				string spriteColorName =  "colorant_" + currentSelectedIndex + "_" + i;
				colorImage.sprite = BasePageManager.cachedSprite ["Atlas_rainbow_color/" + spriteColorName];
				string spriteDropName = "color" + currentSelectedIndex + "_" + i;
				dropImage.sprite = BasePageManager.cachedSprite ["Atlas_rainbow_color/" + spriteDropName];
			}
		}
		void StartAddColor()
		{
			LevelPageManager.Instance.uiController.ShowPourColorTools ();
			AudioManager.Instance.PlaySoundEffect("Vo/7_1");
		}

		void OnPourColorHover(CollisionTriggerTool tool)
		{
			Transform collider = tool.currentCollider.transform;

			HandleTarget data = tool.GetComponent<HandleTarget> ();

			CommonToolLogicManager.PourHandleConfig config = new CommonToolLogicManager.PourHandleConfig ();
			config.handleMoveOffset = new Vector3 (0, 0.6f, 0);
			config.startOffset = new Vector2 (0, .1f);
			config.endOffset = new Vector2 (0f, .3f);
			config.enableHorizontalMove = false;
			config.pourRotation = 180;
			config.pourAnimTime = 1;
			config.enableScaleSlot = true;
			config.pourSoundName = "add_color";
			// The armature owning the hit collider. Its color slots are keyed by the selected
			// index.
			var toolArmature = collider.GetComponentInParent<Bone2D.Slot> ().armature;
			Bone2D.Slot colorSlot = toolArmature.GetSlot ("color_"+ currentSelectedIndex + "_5");
			Bone2D.Slot doneColorSlot = toolArmature.GetSlot ("bowl_color_"+ currentSelectedIndex);
			int index = data.userInteger;
			// The tool number n selects display n-1 on both slots. The finished-color slot starts
			// fully transparent and fades in when the pour ends.
			colorSlot.displayIndex = index - 1;
			doneColorSlot.displayIndex = index - 1;
			doneColorSlot.color = new Color (1, 1, 1, 0);
			// Copies the tool number onto the target armature. ResetSmallBowlToolDisplayAndShow
			// later reads it back from the small bowl.
			HandleTarget newHandle = toolArmature.gameObject.AddComponent<HandleTarget> ();
			newHandle.userInteger = data.userInteger;
			config.fadeSlot = colorSlot;
			config.pourStartCallBack += delegate {
			};
			config.pourDoneCallBack += delegate {
				HideTransform(tool, delegate {
				}, true);
				// The poured color grows to double size while fading out, as the finished color
				// fades in over the same second.
				colorSlot.currentDisplay.transform.DOScale (Vector3.one * 2, 1);
				CommonToolLogicManager.DOFadeSlot (colorSlot, new Color (1, 1, 1, 0), 1f,Ease.OutQuad);
				CommonToolLogicManager.DOFadeSlot (doneColorSlot, new Color (1, 1, 1, 1), 1f,Ease.OutQuad)
					.OnComplete (delegate {
						LevelPageManager.Instance.PlayRandomSoundImmediately();
						LevelPageManager.Instance.PlayQuanpingsmallParticleAt(colorSlot.currentDisplay.transform);
						// The fifth completed pour hides the bowls 0.2 s apart. After 1 s it shows
						// the mixing machine and then the first small-bowl tool.
						if (++pourDoneCount == 5) {
							for (int i = 0; i < smallBowlsParent.transform.childCount; i++) {
								Transform child = smallBowlsParent.GetChild (i);
								StartCoroutine (DelayCallBack (i*0.2f, delegate {
									HideTransform (child,null,true,true);
								}));
							}
							StartCoroutine (DelayCallBack (1,delegate {
								ShowTransform(mixMachineArmature,delegate {
									ResetSmallBowlToolDisplayAndShow();
								},true);
							}));
							LevelPageManager.Instance.uiController.HidePourColorTools();
						}
					});
			};
			// Disables the collider before pouring, so this target cannot be hit again.
			collider.gameObject.SetActive (false);
			CommonToolLogicManager.Instance.HandleMoveToTargetAndPour (tool, config);
		}

		void ResetSmallBowlToolDisplayAndShow()
		{
			string toolName = "SmallBowlTool";
			UGUIDrag dragTool = allToolsDic [toolName];
			Bone2D.Armature dragToolArmature = dragTool.GetComponentInChildren<Bone2D.Armature> ();
			// Picks the bowl whose turn it is. Callers ensure smallBowlPourCount stays below 5.
			Bone2D.Armature smallBowlArmature = smallBowlsParent.GetChild (smallBowlPourCount).GetComponent<Bone2D.Armature> ();

			HandleTarget data = dragTool.GetComponent<HandleTarget> ();
			if (!data) {
				data = dragTool.gameObject.AddComponent<HandleTarget> ();
			}
			// The tool takes over the bowl's color number so its hover can build the matching
			// "rainbow_color" slot name.
			data.userInteger = smallBowlArmature.GetComponent<HandleTarget> ().userInteger;

			// Mirrors every bowl slot onto the same-named tool slot, copying display and color.
			// "white_1" is forced clear, and unmatched names are logged as errors.
			foreach (var item in smallBowlArmature.slots) {
				Bone2D.Slot targetSlot = dragToolArmature.GetSlot (item.name);
				if (targetSlot) {
					targetSlot.displayIndex = item.displayIndex;
					targetSlot.color = item.color;
					if (targetSlot.name == "white_1") {
						targetSlot.color = Color.clear;
					}
				}else {
					Debug.LogError (item.name);
				}
			}
			ShowTransform (dragTool,delegate {
				LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip(dragTool);
			},true);
		}

		#region On Tool Show
		public void OnTool1ChooseColorClick(UIToolCompleteCheck tool)
		{
			OnColorClick (tool);
		}
		public void OnTool2ChooseColorClick(UIToolCompleteCheck tool)
		{
			OnColorClick (tool);
		}
		public void OnTool3ChooseColorClick(UIToolCompleteCheck tool)
		{
			OnColorClick (tool);
		}
		public void OnTool1PourColorHover(CollisionTriggerTool tool)
		{
			OnPourColorHover (tool);
		}
		public void OnTool2PourColorHover(CollisionTriggerTool tool)
		{
			OnPourColorHover (tool);
		}
		public void OnTool3PourColorHover(CollisionTriggerTool tool)
		{
			OnPourColorHover (tool);
		}
		public void OnTool4PourColorHover(CollisionTriggerTool tool)
		{
			OnPourColorHover (tool);
		}
		public void OnTool5PourColorHover(CollisionTriggerTool tool)
		{
			OnPourColorHover (tool);
		}
		#endregion

		public void OnToolSmallBowlHover(CollisionTriggerTool tool)
		{
			Transform collider = tool.currentCollider.transform;
			Bone2D.Armature toolArmature = tool.GetComponentInChildren<Bone2D.Armature>();
			HandleTarget data = tool.GetComponent<HandleTarget> ();
			// For selected index 2 and tool number 3, the slot is "rainbow_color_2_3" on the
			// collider's armature.
			string slotName = "rainbow_color_" + currentSelectedIndex + "_" + data.userInteger;
			Bone2D.Slot targetSlot = collider.GetComponentInParent<Bone2D.Slot> ().armature.GetSlot(slotName);

			CommonToolLogicManager.PourHandleConfig config = new CommonToolLogicManager.PourHandleConfig ();
			config.handleMoveOffset = new Vector3 (2, 0.1f, 0);
			config.startOffset = new Vector2 (.7f, .1f);
			config.endOffset = new Vector2 (.3f, .5f);
			config.fadeSlot = targetSlot;
			config.enableHorizontalMove = false;
			config.pourAnimTime = 2;
			config.enableScaleSlot = true;
			config.slotStartPosition = new Vector2 (-0.05f, -0.13f);
			config.slotStartScale = new Vector2 (0.9f, 0.32f);
			config.pourStartCallBack += delegate {
				toolArmature.PlayAnimation("2_pour");
				AudioManager.Instance.PlaySoundEffect("pour_paste",1f,0.5f);
				// Fades the previous pour's slot out after 0.5 s, so only the newest color stays
				// visible once the fade ends.
				if (lastColorSlot) {
					CommonToolLogicManager.DOFadeSlot (lastColorSlot, new Color(1,1,1,0), 2,Ease.OutQuad).SetDelay(0.5f);
				}
				lastColorSlot = targetSlot;
			};
			config.pourDoneCallBack += delegate {
				LevelPageManager.Instance.PlayRandomSoundImmediately();
				StartCoroutine (DelayCallBack (0.3f, delegate {
					tool.SetDragEnable(true);
					tool.drager.BackPosition();
					tool.drager.OnTweenOverActionOnce += delegate(UGUIDrag obj) {
						HideTransform(tool,delegate {
							toolArmature.PlayAnimation("1_standby");
							// The fifth returned bowl arms the machine button. Otherwise the next
							// bowl is loaded into the tool.
							if (++smallBowlPourCount == 5) {
								MachineArmatureReadyToWork();
							} else {
								ResetSmallBowlToolDisplayAndShow();
							}
						},true);
					};
				}));
			};
			CommonToolLogicManager.Instance.HandleMoveToTargetAndPour (tool,config);
		}

		void MachineArmatureReadyToWork()
		{
			mixMachineStartWorkBtn.onDown.AddListener(delegate {
				LevelPageManager.Instance.uiController.HideHandClickTip ();
				// Removes all listeners on the first press, so later presses do nothing.
				mixMachineStartWorkBtn.onDown.RemoveAllListeners ();
				AudioManager.Instance.PlaySoundEffect("UI/button");
				LevelPageManager.Instance.PlayHitParticleAt(mixMachineStartWorkBtn);
				string[] anims = new string[]{"3_work","4_open"};
				mixMachineArmature.PlayAnimation("2_close",delegate {
					// Shows the chosen color in the machine after it closes, then plays the work
					// and open clips in sequence. One second after they finish, the level
					// completes.
					mixMachineArmature.ChangeSlotDisplayIndex("rainbow_color_1",currentSelectedIndex - 1);
					mixMachineArmature.GetSlot("rainbow_color_1").color = Color.white;
					AudioManager.Instance.PlaySoundEffect("machine_work");
					mixMachineArmature.PlayAnimations(anims,delegate {
						
						LevelPageManager.Instance.PlayQuanpingsmallParticleAt(transform);
						AudioManager.Instance.PlaySoundEffect("Vo/7_3");
						StartCoroutine(DelayCallBack(1,delegate {
							OnAllToolsDone ();
						}));
					},0);
				},0);
			});
			LevelPageManager.Instance.uiController.ShowHandClickTip (mixMachineStartWorkBtn.transform.position);
		}

		#region 需要子类处理的事件
		protected override void OnAllToolsDone ()
		{
			// Plays the finishing story, then opens the next popup over this view.
			ShowStory (finishStory, delegate {
				LevelPageManager.Instance.uiController.ShowSecondPopup<ChooseSlimeInteractionPopupConrtoller> ("SlimeInteractionChoosePopup", transform);
			});
		}
		protected override void OnGameDone ()
		{
			base.OnGameDone ();
		}
		#endregion

	}
}
