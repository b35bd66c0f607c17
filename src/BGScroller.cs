/*
 * Scrolls this object's material texture sideways every frame by speed times elapsed seconds, so
 * speed is in texture widths per second.
 */
using UnityEngine;

public class BGScroller : MonoBehaviour {

	public float speed;            //スクロール速度
	float offset;               //テクスチャーオフセット値

	//----------- Unity上でのイベント関数 -----------//
	void Start() {

	}
	void Update() {
		//オフセットを更新
		offset += Time.deltaTime * speed;

		//オフセットをマテリアルにセット
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset, 0);
	}
}
