/*
 * Plays the opening ride as a scripted scene, started by Begin each time a world finishes loading
 * while enabled. SceneRoutine sets the clock to 6:00 and hides the UI. It starts the minecart in
 * Constant mode over a distance so large that it never ends, then steps through three choice
 * dialogues and a closing line, resuming at each WaitForContinue once a reply calls Continue.
 * Complete then moves the player to the farm scene at 21:00, frees them from the cart, restores
 * the UI and sets the intro progress flags.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class IntroCutscene : Cutscene
    {
        [SerializeField] private Cart _minecart;
        private void OnEnable()
        {
            // OnDisable removes this subscription, so a disabled cutscene is not started by later
            // loads.
            ScenePortalManager.onLoadedWorld += Begin;
        }

        private void OnDisable()
        {
            ScenePortalManager.onLoadedWorld -= Begin;
        }

        public override void Complete() {
            base.Complete();
            DialogueController.Instance.CancelDialogue();
            ScenePortalManager.Instance.ChangeScene(new Vector2(396.7917f, 296.5135f),
                "2playerfarm", null, () => {
                    // The kind is already UTC, so ToUniversalTime leaves the value unchanged:
                    // 21:00 on the day SceneRoutine set to 6:00.
                    DayCycle.Instance.Time = (new System.DateTime(1, 2, 1, 21, 0, 0, System.DateTimeKind.Utc)).ToUniversalTime();
                    // The ride started in SceneRoutine never reaches its delayed ExitCart, so the
                    // player is released from the cart here.
                    _minecart.UnParentCart();
                    UIHandler.Instance.ShowAllUI();
                    Player.Instance.facingDirection = Direction.South;
                }, null, true, 1f);
            // Marks the intro and the named introductions as done.
            GameSave.Instance.SetProgressBoolCharacter("TalkedToLucia", true);
            GameSave.Instance.SetProgressBoolCharacter("TalkedToAnne", true);
            GameSave.Instance.SetProgressBoolCharacter("TalkedToNathaniel", true);
            GameSave.Instance.SetProgressBoolCharacter("intro", true);
            InInstancedCustcene = false;
        }
        protected override System.Collections.IEnumerator SceneRoutine()
        {
            Cutscene.WithinMultipartCutscene = true;
            Cutscene.InInstancedCustcene = true;
            DayCycle.Instance.Time = (new System.DateTime(1, 2, 1, 6, 0, 0, System.DateTimeKind.Utc)).ToUniversalTime();
            DialogueController.Instance.CancelDialogue();
            UIHandler.Instance.HideAllUI(true, true);
            // Constant mode gives a linear ride whose 1e7 unit distance at 3 units per second
            // lasts about 3.3 million seconds. Ride shifts from another 0.25 left, so the cart
            // starts 0.58 left of where it stood.
            _minecart.Ride(_minecart.transform.position + new Vector3(-0.33f, 0f), _minecart.transform.position + new Vector3(-0.33f, 1e7f), MinecartRide.Constant);
            DialogueController.Instance.SetDefaultBox("");
            // Gives the ride three seconds before the first line.
            yield return new WaitForSeconds(3f);
            // Captured by the reply actions. Each action stores a 0-based choice and calls
            // Continue; dictionary keys start at 1, so key 1 gives response 0.
            int response = 0;
            DialogueController.Instance.PushDialogue(new DialogueNode { dialogueText = new System.Collections.Generic.List<string>() {"Lookin' like clear skies ahead, which is good news for us. Full moon gives good visibility, and that means no unwelcome surprises on the road.[]I'm sure you've heard the same rumors I have. Monsters and the like." }, responses = new System.Collections.Generic.Dictionary<int, Response>() { {1, new Response() { responseText = () => "Yes I have." , action = () => { response = 0; Continue(); } } }, {2, new Response() { responseText = () => "No, I haven't. Are we safe?" , action = () => { response = 1; Continue(); } } }, {3, new Response() { responseText = () => "I don't care to talk about it." , action = () => { response = 2; Continue(); } } } } });

            yield return WaitForContinue();

            string nextDialogue = "";
            // Picks the driver's answer to the first choice; it is shown as the first line of the
            // next node.
            switch(response) {
                case 0:
                    nextDialogue = "I wouldn't worry much. In my experience, monsters mind themselves so long as you do the same.[]Not everyone would agree, though. You'll see the military is holed up in Sun Haven now. Better safe than sorry, I s'pose.";
                    break;
                case 1:
                    nextDialogue = "I don' mean to worry you, friend. We're plenty safe. Just nice havin' the moon to see by is all.";
                    break;
                case 2:
                    nextDialogue = "That's prob'ly for the best. Rumors and hearsay don't do nobody no good.";
                    break;
            }

            DialogueController.Instance.PushDialogue(new DialogueNode { dialogueText = new System.Collections.Generic.List<string>() {nextDialogue, "Not long before we hit Sun Haven now. Not much traffic goin' this way these days.[]Must be somethin' out here for you, eh? Say, what's important enough to get you this far out in the country?" }, responses = new System.Collections.Generic.Dictionary<int, Response>() { {1, new Response() { responseText = () => "A farm." , action = () => { response = 0; Continue(); } } }, {2, new Response() { responseText = () => "Community." , action = () => { response = 1; Continue(); } } }, {3, new Response() { responseText = () => "Solitude." , action = () => { response = 2; Continue(); } } }, {4, new Response() { responseText = () => "A new beginning." , action = () => { response = 3; Continue(); } } } } }, null, false, true);

            yield return WaitForContinue();

            // Same pattern: the reply to the second choice opens the wish node.
            switch(response) {
                case 0:
                    nextDialogue = "Farm life is simple livin'. Livin' off your own sweat is a respectable lifestyle.";
                    break;
                case 1:
                    nextDialogue = "People need each other, so I understand. Livin' alone ain't no way to live at all.";
                    break;
                case 2:
                    nextDialogue = "All the time I spend in this wagon, I know a thing or two about solitude. There's a lot you can learn just by spendin' time alone.";
                    break;
                case 3:
                    nextDialogue = "A passenger once told me that every moment is a new beginning. Or somethin' like that.";
                    break;
            }

            // Each wish adds a different item to the inventory by id before continuing.
            DialogueController.Instance.PushDialogue(new DialogueNode {dialogueText = new System.Collections.Generic.List<string>() {nextDialogue, "Oh! See that shootin' star? Now's yer chance - make a wish! But hold yer breath and blow it to the sky, otherwise it won' come true."}, responses = new System.Collections.Generic.Dictionary<int, Response>() { {1, new Response() { responseText = () => "[Wish for Romance]" , action = () => { Player.Instance.Inventory.AddItem(6202); response = 0; Continue(); } } }, {2, new Response() { responseText = () => "[Wish for Riches]" , action = () => { Player.Instance.Inventory.AddItem(6201); response = 1; Continue(); } } }, {3, new Response() { responseText = () => "[Wish for Adventure]" , action = () => { Player.Instance.Inventory.AddItem(6200); response = 2; Continue(); } } }, {4, new Response() { responseText = () => "[Wish for Peace]" , action = () => { Player.Instance.Inventory.AddItem(6203); response = 3; Continue(); } } } } }, null, false, true);

            yield return WaitForContinue();

            // Passing Continue as the callback lets the routine resume after this final line,
            // which has no choices.
            DialogueController.Instance.PushDialogue(new DialogueNode {dialogueText = new System.Collections.Generic.List<string>() {"*GASP* I - couldn't think of a wish in time... nearly blacked out! Well I hope you got yer wish out. And lookit that, we're here! Guess I'll be the first to welcome you. XX. Welcome to Sun Haven!"}}, Continue, true, true);

            yield return WaitForContinue();
            
            // A one second pause before Complete moves the player away.
            yield return new WaitForSeconds(1f);
            Complete();

        }
    }
}
