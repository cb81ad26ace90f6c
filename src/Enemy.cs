/*
 * Handles a target the player runs into. On a trigger contact with an object tagged Player, it
 * plays a scream chosen by its own tag and a splash sound, shows +100, reports the kill to
 * Controller and plays the blood effect. A tenth of a second later it destroys itself, adds 100 to
 * the stored LevelScore and advances GameManager's shared counter, which completes the level once
 * it equals TargetRef.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public ParticleSystem EnemyBlood1, EnemyBlood2;
    GUIText ScorePop;

    // Use this for initialization
    void Start()
    {
        // Start replaces any inspector value with the scene's BloodParticle system, so every enemy
        // plays that one shared emitter.
        EnemyBlood1 = GameObject.Find("BloodParticle").particleSystem;
        ScorePop = GameObject.Find("ScorePop").guiText;
    }

    // Update is called once per frame
    void Update()
    {

        // Unity reports the world z angle in 0 to 360, so a small tilt the other way, such as -5,
        // reads as 355 and also resets the local rotation.
        if (transform.rotation.eulerAngles.z >= 20)
        {
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }

    }

    void OnTriggerEnter(Collider ColObj)
    {
        if (ColObj.gameObject.tag == "Player")
        {
            switch (gameObject.tag)
            {
                case "EnemyMale":
                    AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("GuyScream"), GameObject.FindWithTag("MainCamera").transform.position);
                    break;
                case "EnemyFeMale":
                    AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("GirlScream"), GameObject.FindWithTag("MainCamera").transform.position);
                    break;

            }

            AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("BLOOD SPLASH"), GameObject.FindWithTag("MainCamera").transform.position);
            ScorePop.text = "+100";
            Controller.Instance.EnemyKill();
            Invoke("DestroyMe", 0.1f);
            EnemyBlood1.Play();

        }

    }


    void DestroyMe()

    {
        Destroy(gameObject);
        PlayerPrefs.SetInt("LevelScore", PlayerPrefs.GetInt("LevelScore") + 100);
        GameManager.TargetsFinished++;
        if (GameManager.TargetsFinished == GameManager.TargetRef)
            GameManager.Instance.SetToLevelCompleteState();

    }
}
