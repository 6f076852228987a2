/*
 * Acts according to its own GameObject's name. A "top_collider" entered by "running_bean" adds one
 * point. A "star" hides itself, adds a star and plays the pickup sound. A "front_collider" hit by
 * "running_bean" sends GameOverTrigger to the game window.
 */
using UnityEngine;

using SymeNex;


public class collider : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        switch (gameObject.name)
        {
            case "top_collider":
                if (other.gameObject.name == "running_bean")
                {

                    // After the first pass the top collider stays a trigger.
                    gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    MTUIController.GetUIWindow(EnumUIWindow.game_uiwindow).SendMessage("AddScore", 1);
                }
                break;
            case "star":
                // Deactivating the star stops it from counting twice.
                transform.active = false;
                MTUIController.GetUIWindow(EnumUIWindow.game_uiwindow).SendMessage("AddStar", 1);
                MTMusicControl.PlayClickSound(Enum_Music.get_star);
                break;
            default:
                break;
        }
    }

    void OnCollisionEnter(Collision other)
    {
        switch(gameObject.name)
        {
            case "front_collider":
                if (other.gameObject.name == "running_bean")
                {
                    // Only a solid collision with the front face ends the game. Passing over the
                    // top goes through the trigger path instead.
                    MTUIController.GetUIWindow(EnumUIWindow.game_uiwindow).SendMessage("GameOverTrigger");
                }
                break;
            default:
                break;
        }
    }
}
