/*
 * A pickup that bobs 3 units up and down with a ping-pong TweenPosition and destroys itself after
 * 10 seconds. GetItem passes its name and value to the player's Status, then destroys it. For
 * coins, a random texture is chosen and its index sets the value.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	public int val;
	public string name = string.Empty;
	
	public Texture[] txCoin;
	
	public GameObject objVal;
	
	private GameManager gameManager;
	private Status player;
	
	void Awake()
	{
	gameManager = FindObjectOfType<GameManager>();
	// Requires an object named TheGun whose first child carries Status, or Awake throws.
	player = GameObject.Find("TheGun").transform.GetChild(0).GetComponent<Status>();
	}
		
	void Start()
	{			
		if(name == "Coins")
		{
			int randCoin = Random.Range(0,txCoin.Length);
			objVal.GetComponent<MeshRenderer>().material.mainTexture = txCoin[randCoin];
		
			// Indexes 0 to 4 map to values 50 to 1000. If there are more than five textures,
			// higher indexes keep the val set in the Inspector.
			switch(randCoin)
			{
				case 0: val = 50; break;
				case 1: val = 100; break;
				case 2: val = 200; break;
				case 3: val = 500; break;
				case 4: val = 1000; break;
			}
		}		
		
		this.gameObject.AddComponent<TweenPosition>();
		
		TweenPosition tw = GetComponent<TweenPosition>();
		
		tw.from = transform.position;
		tw.to = new Vector3(transform.position.x,transform.position.y+3,transform.position.z);
		
		tw.style = UITweener.Style.PingPong;
		tw.steeperCurves = true;
		tw.method = UITweener.Method.Linear;
		
		DestroyObject(gameObject,10);
	}

	void Update () {
	
	}
	
	public void GetItem()
	{
		player.AddItem(gameManager,name, val);
		DestroyObject(gameObject);
	}
	
	void DestroyItem()
	{
	
	}
}
