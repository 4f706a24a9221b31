/*
 * Drives a computer-controlled Player. While the character is standing, each decision first
 * schedules a wait and then, once the wait has passed, acts: it may use pepper, then steps forward
 * or, by mistake, backward. Each time the character's box changes, it decides on jumps and the
 * special. Dist is the AI's box index minus the enemy's, so positive means ahead, and Reset
 * staggers the first decision by a random time.
 */
using UnityEngine;

namespace Assets.Scripts.AI
{
    public class CharacterAI : MonoBehaviour
    {
        public Player Character;

        private float _nextResolution;
        private PointerItem<Box> _lastBox;

        private float errorChance;
        private float errorrandom;

        private Player Enemy { get { return Character.Enemy; } }
        private int Dist { get { return Character.current.Object.Index - Enemy.current.Object.Index; } }
        /// <summary>
        /// A mistake needs a score above ErrorImunity, the enemy within ErrorDistance boxes either
        /// way, and a roll under errorChance, which Reset sets to 0 and which grows during the
        /// round.
        /// </summary>
        private bool IsError { get { return Character.Score > AiSetting.ErrorImunity && errorChance > UnityEngine.Random.value && Mathf.Abs(Dist) <= AiSetting.ErrorDistance; } }

        void Awake()
        {
            Character = GetComponent<Player>();
        }

        public void Reset()
        {
            _nextResolution = UnityEngine.Random.Range(0f, AiSetting.ResolutionDelay);
            errorChance = 0f;
        }

        public void Update()
        {
            if (Character.IsDead) return;
            if (Battle.GameTime < 0 || Battle._isLose) return;
            if (Character.IsStay && _nextResolution < Battle.GameTime)
            {
                // decision making
                var dist = Dist;
                // Zero marks a new cycle: a wait scaled by distance is computed and the method
                // returns, and the next pass after the wait acts. Dist 2 gives 0.3 + 0.1*2 = 0.5s
                // and dist -4 gives 0.3 - 0.2 = 0.1s, each then shifted by up to ±0.3 and clamped
                // at 0, and a zero wait acts at once.
                if (_nextResolution == 0f)
                {
                    var reconsider = Mathf.Max(0f, AiSetting.ResolutionDelay + (dist > 0 ? AiSetting.ResolutionFine * dist : AiSetting.ResolutionReward * dist));
                    reconsider = Mathf.Max(0f, reconsider + UnityEngine.Random.Range(AiSetting.ResolutionDelayRandomDecrease, AiSetting.ResolutionDelayRandomIncrease));
                    if (reconsider != 0f)
                    {
                        _nextResolution = Battle.GameTime + reconsider;
                        return;
                    }
                }
                _nextResolution = 0f;

                // pepper
                if (dist >= AiSetting.PepperDistanceMin
                    && dist <= AiSetting.PepperDistanceMax                                        
                    && Character.PapperCooldownTime < Time.time
                    && UnityEngine.Random.value < AiSetting.PepperChance
                    )
                {
                    Character.ActivatePepper();
                }
                
                // move
                var next = Character.current.Next;
                
                if (IsError)
                {
                    // Reflects the next box position through the current one, a step backward:
                    // current x 5 and next x 6 move to x 4.
                    Character.Move(Character.current.Object.transform.localPosition + Character.current.Object.transform.localPosition - next.Object.transform.localPosition);
                }
                else
                {
                    Character.Move(next.Object.transform.localPosition);
                }

                // move dirt
                if (Character.current.Object.Index > Game.Data.Enemy.ErrorImunity) errorChance += AiSetting.ErrorGrowth;
            }
            
            // Runs once each time the current box differs from the last one seen.
            if (_lastBox != Character.current)
            {
                _lastBox = Character.current;
                if (_lastBox == null) return;

                var dist = Dist;
                
                // jump
                if (_lastBox.Next.Object.IsPuddle && (dist <= AiSetting.JumpGuaranteed || UnityEngine.Random.value < AiSetting.JumpChance) || _lastBox.Next.Object.IsPuddleInvert)
                {
                    Character.Jump();
                }

                // player special
                if (dist == -1 && Enemy.IsSpecial && UnityEngine.Random.value < AiSetting.SpecialJumpChance)
                {
                    Character.Jump();
                }

                // special
                if (dist >= AiSetting.SpecialDistanceMin
                    && dist <= AiSetting.SpecialDistanceMax                    
                    && Character.Special.IsEffectively()
                    && Character.SpecialCooldownTime < Time.time
                    && Battle.GameTime > 5f
                    && UnityEngine.Random.value < AiSetting.SpecialChance
                    )
                {
                    Character.ActivateSpecial();
                }
            }
        }
    }
}
