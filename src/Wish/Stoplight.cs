/*
 * Stoplight tracks a state code and how long it has held it. StoplightController drives two
 * lights, starting one red and one green and logging their codes.
 */
using UnityEngine;

namespace Wish {
    public class Stoplight : MonoBehaviour {
        public int state; // 0 is green, 1 is yellow, 2 is red
        public float timeInState;
        
        [Sirenix.OdinInspector.Button]
        public void TurnGreen() {
            // Requesting the current color again keeps the timer running; only a real change
            // resets timeInState.
            if (state != 0) {
                timeInState = 0;
                state = 0;    
            }
        } 
        
        [Sirenix.OdinInspector.Button]
        public void TurnYellow() {
            if (state != 1) {
                timeInState = 0;
                state = 1;
            }
                
        }  
        
        [Sirenix.OdinInspector.Button]
        public void TurnRed() {
            if (state != 2) {
                timeInState = 0;
                state = 2;
            }
                
        }

        public int GetState() {
            return this.state;
        }

        private void Update() {
            // timeInState grows by the frame time, giving seconds since the last color change.
            timeInState += Time.deltaTime;
        }
    }

    public class StoplightController : MonoBehaviour {
        public Stoplight stoplight1;
        public Stoplight stoplight2;

        /// <summary>
        /// At start, light one is red (2) and light two is green (0), so the log prints 2 then 0.
        /// </summary>
        private void Start() {
            stoplight1.TurnRed();
            Debug.Log("Stoplight 1 state: " + stoplight1.GetState());
            stoplight2.TurnGreen();
            Debug.Log("Stoplight 2 state: " + stoplight2.GetState());
        }

        [Sirenix.OdinInspector.Button]
        public void TurnAllToRed() {
            stoplight1.TurnRed();
            stoplight2.TurnRed();
        }
        
        [Sirenix.OdinInspector.Button]
        public void TurnAllToGreen() {
            stoplight1.TurnGreen();
            stoplight2.TurnGreen();
        }
    }
}
