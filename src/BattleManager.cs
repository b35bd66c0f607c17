/*
 * Runs a turn-based battle between the player's party and a list of enemies, driven by a state
 * machine in Update. Init arms the battle; each TURNINIT queues the party and then the enemies,
 * and each TURN pops the next living character and hands it to Act. The DoAct coroutine plays
 * effects, applies damage and ends the actor's turn by setting the state back to TURN, so only one
 * action runs at a time. Morale earned per turn unlocks skills: enemies use them automatically and
 * players through per-position buttons. Win, Lose and StopBattle end the loop and hand control
 * back to the adventure manager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BattleManager : MonoBehaviour {
	/// <summary>
	/// Set by Init and read by the turn loop, the target selection and the win or lose checks; it
	/// stays null until Init runs, which is why StopBattle checks it.
	/// </summary>
	private List<Enemy> enemies;
	/// <summary>
	/// Holds the characters still due to act this round; rebuilt from scratch on every TURNINIT.
	/// </summary>
	private Queue<Character> actOrder = new Queue<Character> ();

	/// <summary>
	/// Set only by StopBattle; once true, TURN no longer starts any action.
	/// </summary>
	private bool isReturn;
	[HideInInspector] public BattleStates currentState;
	public static BattleManager instance = null;
	public enum Range {
		Single,
		All,
		Self,
		Us
	}
	public enum BattleStates {
		TURNINIT,
		TURN,
		END,
		WAIT
	}

	/// <summary>
	/// Keeps one instance in the static field and destroys any later copy's whole GameObject.
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}
	[HideInInspector] public BattleLogManager log;
	public List<Button> skillBtn;
	public GameObject damageParent;
	public GameObject damagePrefab;

	public GameObject critDamagePrefab;
	public GameObject attackedEffectPrefab;
	public List<GameObject> swordAttackEffectPrefabs;
	public List<GameObject> axeAttackEffectPrefabs;
	public List<GameObject> etcAttackEffectPrefabs;
	public GameObject skillPopupPrefab;

	[HideInInspector]public StatusEffectManager statusEffectManager;
	public GameObject shieldPrefab;
	public GameObject shieldEnemyPrefab;

	public GameObject criticalParticlePrefab;
	public GameObject skillParticlePrefab;

	/// <summary>
	/// Starts in WAIT with every skill button hidden, so nothing acts until Init moves the state
	/// on.
	/// </summary>
	void Start () {
		log = GetComponent<BattleLogManager> ();
		statusEffectManager = GetComponent<StatusEffectManager> ();
		currentState = BattleStates.WAIT;
		DeactivateBtns ();

		// Buttons map to party positions starting at 1, so the first button in skillBtn belongs to
		// Position 1, which matches the pos - 1 indexing used elsewhere.
		int i = 1;
		foreach (Button btn in skillBtn) {
			// Copies the counter so each listener keeps its own position rather than the final
			// value of i.
			var tempPosition = i;
			// A click marks that party member's skill for its next action and hides the button
			// again.
			btn.onClick.AddListener (() => {
				GameManager.instance.playerManager.Party ().Find (p => p.Position == tempPosition).enableSkill = true;
				DeactivateSkillBtnByPosition (tempPosition);
			});
			i++;
		}
	}

	/// <summary>
	/// Resets the stop flag and waits 2 seconds before the first TURNINIT.
	/// </summary>
	public void Init(List<Enemy> es) {
		isReturn = false;
		enemies = es;
		StartCoroutine (Enhancer.DelayMethod (this, 2f, delegate {
			currentState = BattleStates.TURNINIT;
		}));
	}

	/// <summary>
	/// Each active state first moves to WAIT, so it runs for one frame only; a delayed callback,
	/// Act or DoAct then sets the next state.
	/// </summary>
	void Update () {
		switch (currentState) {
		case BattleStates.TURNINIT:
			{
				// Sets WAIT first so the 0.2 second delay below does not queue the round again on
				// the next frame.
				currentState = BattleStates.WAIT;
				actOrder = new Queue<Character> ();

				// The party is queued before the enemies, so in every round all players act first,
				// in party order.
				GameManager.instance.playerManager.Party ().ForEach (p => {
					actOrder.Enqueue (p);
				});
				enemies.ForEach (e => {
					actOrder.Enqueue (e);
				});
				StartCoroutine (Enhancer.DelayMethod (this, 0.2f, delegate {
					currentState = BattleStates.TURN;
				}));
				break;
			}
		case BattleStates.TURN:
			{
				currentState = BattleStates.WAIT;

				if (isReturn) {
					break;
				}

				Character ch;
				// Skips dead characters; when the queue runs dry the round is over and a new one
				// starts.
				while (true) {
					if (actOrder.Count <= 0) {
						currentState = BattleStates.TURNINIT;
						return;
					}
					ch = actOrder.Dequeue ();
					if (ch.IsAlive) {
						break;
					}
				}
				// When the battle is over, Win or Lose has already run and the state stays WAIT,
				// so the loop stops.
				if (!IsEndBattle ()) {
					Act (ch);
				}
				break;
			}
		case BattleStates.END:
			{
				break;
			}
		case BattleStates.WAIT:
			{
				break;								
			}
		}
	}
		
	/// <summary>
	/// A stunned character loses its action but still gets its end-of-turn processing, including
	/// the morale gain, and the loop moves on at once. Otherwise a skill is used only if
	/// enableSkill is set, which also resets morale to 0.
	/// </summary>
	void Act (Character c) {
		if (c.statusEffects.Any(e => e.category == StatusEffect.Category.STUN)) {
			log.Push (c.NameWithColor + "はスタンしている");
			EndCharactorTurn (c);
			currentState = BattleStates.TURN;
		} else {
			ActiveSkill skill = null;
			if (c.enableSkill) {
				c.morale = 0;
				c.enableSkill = false;
				skill = c.activeSkill;
				ShowSkillParticle (c);
				SkillPopup (c, skill.Name);
			} 
			var targets = DecideTargets (c, skill);
			StartCoroutine (DoAct (c, targets, skill));
		}
	}

	void ShowSkillParticle (Character c) {
		var skillParticle = Instantiate (skillParticlePrefab);
		skillParticle.transform.SetParent (c.go.transform  , false);
		StartCoroutine (Enhancer.DelayMethod (this, 2f, delegate {
			Destroy (skillParticle);
		}));
	}

	/// <summary>
	/// Offers the skill once morale divided by ActiveTurn is at least 1; with ActiveTurn 3, a
	/// morale of 3 qualifies. A player with no pending skill gets its button shown, and anyone else
	/// has the flag set at once.
	/// </summary>
	void EnableSkill (Character c) {
		if (c.activeSkill == null) {
			print ("Activeskill Not found");
			return;
		}
		if (c.morale / c.activeSkill.ActiveTurn >= 1) {
			if (c.IsPlayer && !c.enableSkill) {
				ActivateSkillBtnByPosition (c.Position);
			} else {
				c.enableSkill = true;
			}
		}
	}

	/// <summary>
	/// Each target takes the skill's HitCount hits, or one hit for a normal attack. Damage per hit
	/// is computed, then multiplied by 1.5 on a critical, then scaled by the shield rate and the
	/// reduction rate, truncating to an integer after each scaling. For example, 10 becomes 15
	/// after a critical and 7 after a 0.5 shield.
	/// </summary>
	IEnumerator DoAct(Character actor, List<Character> targets, ActiveSkill skill) {
	    double totalDamage = 0;
	    foreach(Character target in targets) {
	        int hitcount;
	        if (skill != null) {
	            hitcount = skill.HitCount;
	        }
	        else {
	            hitcount = 1;
	        }

	        for (int i = 0; i < hitcount; i++) {

	            var dodgeNotice = "";
	            // A dodge skips the animation, shows a 0 popup and lets no damage through.
	            var dodgeOccured = (UnityEngine.Random.value < target.DodgeProb);
	            if (dodgeOccured) {
	                dodgeNotice = "\t\t【回避！】";
	                DamagePopup (target, 0, false);
	            }
	            else {
	                ActorMovement (actor, target);
	                PlayAttackSound (actor.AttackType, actor.soundOn);
	                Sequence effect = DOTween.Sequence ();
	                effect.AppendInterval (0.3f);
	                // AttackType 1 picks sword effects, 2 picks axe effects, and any other value
	                // picks the remaining set; PlayAttackSound uses the same mapping.
	                if (actor.AttackType == 1) {
	                    effect.AppendCallback (delegate {
	                        Instantiate (Enhancer.Random (swordAttackEffectPrefabs)).transform.SetParent (target.go.transform, false);
	                    });
	                } else if (actor.AttackType == 2) {
	                    effect.AppendCallback (delegate {
	                        Instantiate (Enhancer.Random (axeAttackEffectPrefabs)).transform.SetParent (target.go.transform, false);
	                    });
	                } else {
	                    effect.AppendCallback (delegate {
	                        Instantiate (Enhancer.Random (etcAttackEffectPrefabs)).transform.SetParent (target.go.transform, false);
	                    });
	                }
	            }

	            double damage = dodgeOccured ? 0 : BattleCalculation.AttackDamage(actor, target, skill);

	            // Matches the 0.3 second interval in the effect sequence and in DamagePopup, so
	            // the numbers resolve as the hit lands.
	            yield return new WaitForSeconds (0.3f);

	            // The critical roll happens even after a dodge, but the damage is 0 by then, so it
	            // only shows the particle and the critical popup.
	            bool critical = UnityEngine.Random.value < actor.critProb;
	            if (critical) {
	                Particle (target, criticalParticlePrefab);
	                damage *= 1.5;
	            }

	            float shieldRate = BattleCalculation.CalcShield (target);
	            if (shieldRate != 1) {
	                Particle (target, target.IsPlayer ? shieldPrefab : shieldEnemyPrefab);
	                damage = (int)(damage * shieldRate);
	            }

	            // A reduction rate other than 1 also removes the target's GuardUp effect, so a
	            // guard is used up by the first hit it weakens.
	            float reduceRate = BattleCalculation.CalcDamageReduceByCp (target);
	            if (reduceRate != 1) {
	                damage = (int)(damage * reduceRate);
	                target.statusEffects.Remove(target.statusEffects.Find(se => se.entity is GuardUp));
	            }


	            // Pauses this coroutine while a player target's justGuard flag is set, checking
	            // every 0.1 seconds, before any HP is taken.
	            while (target is Player && ((Player)target).justGuard) {
	                yield return new WaitForSeconds (0.1f);
	            }

	            target.DecreaseHp ((int)damage);
	            totalDamage += (int)damage;

	            DamagePopup (target, (int)damage, critical);
	            // Picks a log tag by final damage: 20 or more, then 0 or less, then under 10, and
	            // no tag from 10 to 19.
	            string attackPower = (damage >= 20) ? "【会心の一撃】" : (damage <= 0) ? "【全くダメージがない】" : (damage < 10) ? "【小さなダメージ】" : "";
	            log.Push (dodgeNotice + actor.NameWithColor + "が" + target.NameWithColor + "に" + ((int)damage).ToString() + "ダメージ" + attackPower);

	            if (shieldRate != 1) {
	                // The shield's share is logged as a percentage: a rate of 0.75 is logged as
	                // 25.
	                log.Push (target.NameWithColor + "のシールドが攻撃を" + (1 - shieldRate) * 100 + "相殺");
	            }
	            if (reduceRate != 1) {
	                log.Push (target.NameWithColor + "が防御を貫かれた");
	            }
	        }

	        //Kill
	        if (target.hp <= 0) {
	            CharacterDeath (target);
	            if (target is Player) {
	                // Also clears IsAlive on the party entry at the same position, which
	                // LivePlayer and the win check read.
	                var p = GameManager.instance.playerManager.Party ().Find (pl => pl.Position == target.Position);
	                p.IsAlive = false;
	            }
	        }
	    }

	    // The skill's status effect goes on the targets, or on the actor when it is for itself.
	    if (skill != null && skill.statusEffectTemplate != null) {
	        skill.statusEffectTemplate.Execute (actor, skill.isSelf ? new List<Character> { actor } : targets);
	    }

	    //Drain
	    if (skill != null && skill.drain > 0) {
	        // Drain uses the damage dealt, after criticals, shields and reductions.
	        actor.IncreaseHp ((int)(totalDamage * skill.drain));
	    }

	    //ギフト＝追加攻撃
	    if (skill != null && skill.gift is GiftAttack) {
	        // The follow-up attack runs on the same targets, which may include ones that just
	        // died. Its nested DoAct ends the actor's turn, so this one stops here.
	        yield return StartCoroutine (DoAct (actor, targets, (skill.gift as GiftAttack).skill));
	        yield break;
	    } 
	    if(skill != null && skill.gift is GiftEffect) {
	        (skill.gift as GiftEffect).effect.Execute (actor, targets);
	    }

	    // Ends the turn only after drain and the gift effect, then hands control back to Update.
	    EndCharactorTurn (actor);

	    currentState = BattleStates.TURN;
	}

	void PlayAttackSound(int type, bool soundOn) {
		if (!soundOn) {
			return;
		}
		if (type == 1) {
			SoundManager.instance.PlaySwordSE ();
		} else if (type == 2) {
			SoundManager.instance.PlayAxeSE ();
		} else {
			SoundManager.instance.PlayHamSE ();
		}
	}


	/// <summary>
	/// Shows a prefab on the target 0.3 seconds from now and destroys it 2 seconds after that.
	/// </summary>
	void Particle (Character target, GameObject prefab) {
		GameObject particle = null;
		Sequence s = DOTween.Sequence ();
		s.AppendInterval (0.3f);
		s.AppendCallback (delegate {
			particle = Instantiate (prefab);
			particle.transform.SetParent (target.go.transform, false);

		});
		s.AppendInterval (2f);
		s.AppendCallback (delegate {
			Destroy (particle);
		});
	}

	void CharacterDeath (Character target) {
		Sequence s = DOTween.Sequence ();
		s.AppendInterval (1f);
		s.Append (target.go.GetComponent<CharacterScript>().image.DOFade (0f, 1f));
		s.AppendCallback (delegate {
			target.go.SetActive (false);
		});
	}

	/// <summary>
	/// Runs the actor's status effects, adds one morale and then checks whether the skill is ready,
	/// so the morale gained this turn counts at once.
	/// </summary>
	void EndCharactorTurn(Character actor) {
		statusEffectManager.Act (actor);
		actor.morale++;
		EnableSkill (actor);
	}

	void SkillPopup (Character actor, string name) {
		var skillPopup = Instantiate (skillPopupPrefab);
		skillPopup.transform.SetParent (actor.go.transform, false);
		skillPopup.GetComponentInChildren<Text> ().text = name;

		Sequence s = DOTween.Sequence ();
		s.Append (skillPopup.transform.DOLocalMoveY (20f, 1f));
		s.AppendInterval (1f);
		s.AppendCallback (delegate {
			Destroy (skillPopup);
		});
	}

	/// <summary>
	/// Jumps the actor to 25 units off the target's x position (positive for players, negative for
	/// enemies) in 0.3 seconds, shakes the target and tints it red, then snaps the actor back and
	/// restores white.
	/// </summary>
	void ActorMovement(Character actor, Character target) {
		 var initPos = actor.go.transform.localPosition;
		var dir =  actor.IsPlayer ? 25 : -25;

		Sequence s = DOTween.Sequence ();
		s.Append (actor.go.transform.DOLocalJump (new Vector3 (target.go.transform.localPosition.x + dir, target.go.transform.localPosition.y), UnityEngine.Random.Range(0,50), UnityEngine.Random.Range(0,7), 0.3f));
		var targetImage = target.go.GetComponent<CharacterScript> ().image;
		s.Append (target.go.transform.DOShakePosition (0.5f, 10f));
		s.Join (targetImage.DOColor (Color.red, 0.5f));
		s.Append (actor.go.transform.DOLocalMove (initPos, 0.1f));
		s.Join (targetImage.DOColor (Color.white, 0.1f));
	}

	/// <summary>
	/// The popup is created inactive and placed at the target, then shown after 0.3 seconds, tossed
	/// upward with a random sideways offset, and destroyed after about 3 more seconds.
	/// </summary>
	void DamagePopup(Character target, int damage, bool isCrit) {
		GameObject damageGO;
		if (isCrit) {
			damageGO = Instantiate (critDamagePrefab);	
		} else {
			damageGO = Instantiate (damagePrefab);
		}
		damageGO.SetActive (false);
		damageGO.transform.SetParent (damageParent.transform, false);
		damageGO.transform.localPosition = new Vector3 (target.go.transform.localPosition.x, target.go.transform.localPosition.y);
		damageGO.GetComponent<Text> ().text = damage.ToString ();

		Sequence s = DOTween.Sequence ();
		s.AppendInterval (0.3f);
		s.AppendCallback (delegate {
			damageGO.SetActive(true);
		});
		s.Append (damageGO.transform.DOLocalJump (new Vector3 (target.go.transform.localPosition.x + UnityEngine.Random.Range (-30, 30), target.go.transform.localPosition.y + 10f), UnityEngine.Random.Range(1,5), UnityEngine.Random.Range(1,3), 1f));
		s.Join (damageGO.transform.DOShakeScale (1f, 3f));
		s.Append (damageGO.transform.DOShakePosition (2f, 5f));
		s.AppendCallback (delegate {
			Destroy (damageGO);
		});
	}

	/// <summary>
	/// A wiped party is checked first, so Lose wins over Win if both sides are down.
	/// </summary>
	bool IsEndBattle () {
		if (LivePlayer ().Count <= 0) {
			Lose ();
			return true;
		} else if (LiveEnemy ().Count <= 0) {
			Win ();
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Normal attacks use Single range. A player hits the first living enemy in list order, while
	/// an enemy picks a weighted party member. Us returns the living party members.
	/// </summary>
	List<Character> DecideTargets(Character actor, ActiveSkill skill) {
		var range = (skill == null) ? Range.Single : skill.Range;
		switch (range) {
		case Range.Single: 
			{
				if (actor.IsPlayer) {
					return new List<Character> { LivedOpponents (actor).First() };
				} else {
					return new List<Character>{GetWeightedSingleTarget(GameManager.instance.playerManager.Party ().Cast<Character>().ToList ())};
				}
			}
		case Range.All:
			return LivedOpponents (actor);
		case Range.Self:
			return new List<Character> {actor};
		case Range.Us:
			return LivePlayer ().Cast<Character> ().ToList ();
		default:
			return new List<Character> { LivedOpponents (actor).First() };
		}
	}

	/// <summary>
	/// Weights 50, 20 and 10 go to living characters in position order, cut to the number alive.
	/// With three alive the total is 80: rolls 0 to 50 pick the first, 51 to 70 the second and 71
	/// to 79 the third.
	/// </summary>
	Character GetWeightedSingleTarget(List<Character> characters) {
		var weightList = new List<int> { 50, 20, 10 };
		weightList = weightList.GetRange (0, characters.Count (c => c.IsAlive));
		int totalWeight = weightList.Sum ();
		int target = UnityEngine.Random.Range(0, totalWeight);
		int counter = 0;
		foreach (var weight in weightList) {
			target -= weight;
			if (target <= 0) {
				return characters.OrderBy (c => c.Position).Where (c => c.IsAlive).ToList()[counter];
			}
			counter++;
		}
		print ("ERROR:Not found");
		return null;
	}

	List<Player> LivePlayer() {
		return GameManager.instance.playerManager.Party ().Where (p => p.IsAlive).ToList ();
	}

	List<Enemy> LiveEnemy() {
		return enemies.Where (e => e.IsAlive).ToList ();
	}

	List<Character> LivedOpponents(Character actor) {
		if (actor.IsPlayer) {
			return LiveEnemy ().Cast<Character>().ToList ();
		} else {
			return LivePlayer ().Cast<Character>().ToList ();
		}
	}

	void ActivateSkillBtnByPosition(int pos) {
		Button button = skillBtn [pos - 1];
		button.gameObject.SetActive (true);
	}

	void DeactivateSkillBtnByPosition(int pos) {
		Button button = skillBtn [pos - 1];
		button.gameObject.SetActive (false);
	}

	public void DeactivateBtns () {
		foreach (Button button in skillBtn) {
			button.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The total EXP is scaled by PartyExpModifier and split evenly among the living players, with
	/// the integer remainder dropped; 125 split between 2 players gives 62 each. The adventure
	/// manager is passed the unscaled total.
	/// </summary>
	void Win() {
		IEnumerable<Player> alivePlayer = GameManager.instance.playerManager.Party().Where(p => p.IsAlive);
		int exp = enemies.Sum (e => e.EXP);
		// Each living player gets an even share of the modified total; the remainder of the integer
		// division is lost.
		int modifiedExp = (int)(exp * GameManager.instance.playerManager.PartyExpModifier);
		log.Push("経験値を計" + modifiedExp + "(+" + (modifiedExp-exp).ToString() + ")獲得");
		bool isLevelUp = false;
		foreach(Player p in alivePlayer) {
			var levelUp = p.AddExp (modifiedExp/alivePlayer.Count());
			if (levelUp) {
				isLevelUp = true;
				log.Push(p.NameWithColor + "はレベルアップ");
				Text txt = p.go.GetComponent<CharacterScript> ().levelup;
				txt.gameObject.SetActive (true);
				Sequence s = DOTween.Sequence ();
				s.Append (txt.DOText ("LvUP↑", 2f, true));
				s.AppendInterval (1f);
				s.AppendCallback (delegate {
					txt.gameObject.SetActive (false);
				});
			}
		}
		if (isLevelUp) {
			SoundManager.instance.PlayLevelupSE ();
		}
		// Clears status effects from every party member, alive or dead, before leaving the battle.
		GameManager.instance.playerManager.Party ().ForEach (p => {
			statusEffectManager.Remove (p);
		});
		GameManager.instance.adventureManager.WinBattle (exp);
	}

	/// <summary>
	/// Fades each enemy out over 0.5 seconds and deactivates it, then reports the loss.
	/// </summary>
	void Lose() {
		foreach (Enemy e in enemies) {
			Sequence s = DOTween.Sequence ();
			s.Append (e.go.GetComponent<CharacterScript>().image.DOFade (0f, 0.5f));
			s.AppendCallback (delegate {
				e.go.SetActive (false);
			});
		}
		GameManager.instance.adventureManager.LoseBattle ();
	}

	/// <summary>
	/// Stops any running DoAct and any pending delayed state change, kills the tweens on every
	/// character's transform, and fades them all out over 0.3 seconds. It can run before Init.
	/// </summary>
	public void StopBattle() {
		isReturn = true;
		DeactivateBtns ();
		StopAllCoroutines ();
		currentState = BattleStates.WAIT;
		foreach (Player p in GameManager.instance.playerManager.Party()) {
			DOTween.Kill (p.go.transform);
			Sequence s = DOTween.Sequence ();
			s.Append (p.go.GetComponent<CharacterScript>().image.DOFade (0f, 0.3f));
			s.AppendCallback (delegate {
				p.go.SetActive(false);
			});
		}
		if (enemies != null) {
			foreach (Enemy e in enemies) {
			DOTween.Kill (e.go.transform);
				Sequence s = DOTween.Sequence ();
				s.Append (e.go.GetComponent<CharacterScript>().image.DOFade (0f, 0.3f));
				s.AppendCallback (delegate {
					e.go.SetActive(false);
				});
			}
		}
	}
}
