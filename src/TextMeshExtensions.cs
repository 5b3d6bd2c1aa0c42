using UnityEngine;

public static class TextMeshExtensions {

	// Smanjuje tekst dok ne stane u renderer roditelja (dugmeta): po sirini i/ili po visini
	public static void AdjustFontSize(this TextMesh textMesh, bool sirina, bool visina)
	{
		Bounds dugme = textMesh.transform.parent.renderer.bounds;
		while ((sirina && textMesh.renderer.bounds.size.x > dugme.size.x) || (visina && textMesh.renderer.bounds.size.y > dugme.size.y))
			textMesh.characterSize *= 0.9f;
	}
}
