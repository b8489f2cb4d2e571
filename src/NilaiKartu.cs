/*
 * Child 0 and child 1 show the top and bottom halves. nilaiKartu uses each value as an index into
 * gambar, so values must lie within its length.
 */
using UnityEngine;

public class NilaiKartu : MonoBehaviour {
	public Texture[] gambar;

	private GameObject KartuAtas;
	private GameObject kartuBawah;
	public int nilaiKartuAtas;
	public int nilaiKartuBawah;

	void Awake(){
		KartuAtas = transform.GetChild (0).gameObject;
		kartuBawah = transform.GetChild (1).gameObject;

		nilaiKartuAtas = 0;
		nilaiKartuBawah = 0;
	}

	public void nilaiKartu(int nilaiAtas , int nilaibawah){
		KartuAtas.GetComponent<Renderer> ().material.mainTexture = gambar [nilaiAtas];
		kartuBawah.GetComponent<Renderer> ().material.mainTexture = gambar [nilaibawah];

		nilaiKartuAtas = nilaiAtas;
		nilaiKartuBawah = nilaibawah;
	}
}
