using UnityEngine;

/// <summary>
/// Bubble that carries a bought item across the screen; drawing the item's gesture uses it.
/// </summary>
public class BubbleControl : MonoBehaviour {

	public float MoveSpeed;

	public GameObject Icon;

	public GameObject ParticlePrefab;

	public float ParticleTime;

	float timer;

	int Item;

	public void InitValue(){
		Item = GameControl.Instance.CanCreateItemIndex[Random.Range(0, GameControl.Instance.CanCreateItemIndex.Count)];
		Icon.GetComponent<SpriteRenderer>().sprite = GameControl.Instance.BubbleIcons[Item];
		GameControl.Instance.Distinguish.OnGesturedised += GestureDown;
	}

	void FixedUpdate(){
		transform.Translate(Vector3.right * MoveSpeed * Time.deltaTime);
		timer += Time.deltaTime;
		if(timer >= ParticleTime){
			timer -= ParticleTime;
			GameObject particle = Instantiate(ParticlePrefab, transform.position, Quaternion.identity) as GameObject;
			particle.GetComponent<Bubblepar>().InitValue(MoveSpeed);
		}
		// Leaves the screen on the right, as a chest does.
		if(transform.position.x >= 1.0f)
			Remove();
	}

	void GestureDown(string name){
		if(name == GameControl.Instance.ItemNames[Item]){
			GameControl.Instance.UseItem(Item);
			Remove();
		}
	}

	void Remove(){
		GameControl.Instance.Distinguish.OnGesturedised -= GestureDown;
		Destroy(gameObject);
	}
}
