/*
 * Translates English interface strings into Spanish when the system language is Spanish, and
 * otherwise returns them unchanged. The first call to t builds a static dictionary once, filling
 * it through createSpanish only for Spanish, and then marks the state initialized; every later
 * call is a plain lookup. Strings with no entry, including every string when the language is not
 * Spanish, pass through as given.
 */
using UnityEngine;
using System.Collections.Generic;

public class Localizer : MonoBehaviour 
{
	/// <summary>
	/// Shared by all callers and null until the first t call; createSpanish relies on it already
	/// existing.
	/// </summary>
	private static Dictionary<string, string> d;
	private static bool initialized = false;

	void Start () 
	{
	}

	void Update () 
	{
	}
		
	/// <summary>
	/// Dictionary.Add throws on a repeated key, so each English key may appear only once in this
	/// list. Keys are exact English text, with newlines, spaces and punctuation, and the default
	/// comparison is case-sensitive.
	/// </summary>
	private static void createSpanish()
	{
		d.Add("Play", "Jugar");
		
		d.Add("Credits", "Créditos");

		d.Add("Quit", "Salir");

		d.Add("Full version", "Comprar");

		// Full version and No ads translate to the same word, so the two keys look the same once
		// translated.
		d.Add("No ads", "Comprar");

		d.Add("Level complete", "Nivel completo");

		d.Add("Level failed, try again", "Has fallado, inténtalo otra vez");

		d.Add("Select level", "Selección de nivel");

		d.Add("Not enough stars", "Estrellas insuficientes");

		// This key and the next keep leading or trailing spaces; a lookup without exactly that
		// spacing misses and returns the English text.
		d.Add("You need at least ", "Necesitas al menos ");

		d.Add(" stars\nin the previous levels\nto proceed.", " estrellas\nen los niveles previos\npara continuar.");

		d.Add("Design, programming and testing:\n", "Diseño, programación y pruebas:\n");

		d.Add("Contributors:\n", "Contribuciones:\n");

		d.Add("Alex Morgan - Music\n", "Alex Morgan - Música\n");

		d.Add("Jordan Lee (www.texture-artist.example) - Textures\n", "Jordan Lee (www.texture-artist.example) - Texturas\n");

		d.Add("Sam Taylor - Barrel model\n", "Sam Taylor - Modelo barril\n");

		d.Add("Do you really\nwant to quit?", "¿Salir del juego?");

		d.Add("Congratulations!\nAll robots have been destroyed.", "¡Felicidades!\nTodos los robots han sido destruidos.");

		d.Add("The galaxy is safe again.", "La galaxia está de nuevo a salvo.");

		d.Add("Now you can return home as a hero.", "Ahora puedes volver a casa como un héroe");

		d.Add("THE END", "FIN");
		
		d.Add("Destroy all robots", "Destruye los robots");

		d.Add("Shoot (double tap)\nthe blue robot\nto destroy it", "Dispara (doble toque)\nal robot azul\npara destruirlo");

		d.Add("Tap and drag to rotate\nthe view", "Toca y arrastra\npara rotar la vista");

		d.Add("There's a robot\nbehind the wall!", "¡Hay un robot\ndetrás de la pared!");

		// A value need not keep its key's line count: this two-line key becomes four lines in
		// Spanish.
		d.Add("Use the left motion controller\nto get a better angle", "Usa el controlador\nizquierdo para\nconseguir un mejor\nángulo");

		d.Add("Destroy the blue\nrobots", "Destruye los robots\nazules");

		d.Add("Use boxes to\ndestroy gray robots", "Usa las cajas para\ndestruir los robots grises");

		d.Add("Use the boxes to\ndestroy the robots", "Usa las cajas para\ndestruir los robots");

		d.Add("Use the box to\ndestroy the robot", "Usa la caja para\ndestruir al robot");

		d.Add("Where is the\nhidden robot?", "¿Dónde está el\nrobot oculto?");

		d.Add("Fire can also\ndestroy robots", "El fuego puede\nacabar con los robots");

		d.Add("Destroy the robot", "Destruye el robot");

		d.Add("Some walls can be used\nto destroy robots", "Algunas paredes\npueden usarse\npara destruir robots");

		d.Add("You can break down\nsome columns...", "Puedes derribar algunas\ncolumnas...");

		d.Add("No-gravity boxes\nare not affected\nby gravity", "Las cajas de no-gravedad\nson inmunes a\nla gravedad");

		d.Add("Teleporters can help\nyou... use them!", "Los teletransportadores\npueden ayudarte...\n¡úsalos!");

		d.Add("Use asteroids to destroy\nthe robots!", "Utiliza los asteroides para\ndestruir a los robots");

		d.Add("Shoot the comet!", "¡Dispara al cometa!");

		d.Add("The last robots! :-)", "Los últimos robots :-)");

		d.Add("Loading", "Cargando");
		
		d.Add("Game paused", "Juego en pausa");
		
		d.Add("Restart level?", "¿Reiniciar nivel?");
		
		d.Add("Exit to main menu?", "¿Salir al menú principal?");
		
		d.Add("The magnetic field of the\nnearby star is blocking the laser.", "El campo magnético de la estrella\nestá bloqueando el láser.");

		d.Add("The dark matter laser can\nbe used only once\neach 24 hours.\n\nShoot laser now?", "El láser de materia oscura\nsólo puede usarse\nuna vez cada 24 horas.\n\n¿Disparar ahora?");

		d.Add("The dark matter laser can\nbe used only once\neach 24 hours.", "El láser de materia oscura\nsólo puede usarse\nuna vez cada 24 horas.");

		d.Add("Full version has 100 levels,\nlots of new elements\nand unlimited fun!\n\nGo to the App Store now?", "La versión completa tiene\n100 niveles,\nnuevos elementos\ny diversión ilimitada.\n\n¿Ir a la App Store ahora?");
	
		d.Add("Full version has 100 levels,\nlots of new elements\nand unlimited fun!\n\nGo to the Play Store now?", "La versión completa tiene\n100 niveles,\nnuevos elementos\ny diversión ilimitada.\n\n¿Ir a la Play Store ahora?");

		d.Add("Buy the pro version to remove\nads and enjoy the best\nDeadly Robots experience.\n\nGo to the Play Store now?", "Disfruta el juego\nsin anuncios.\n\n¿Ir a la Play Store ahora?");
	}
	
	public static string t(string text)
	{
		// The language check runs only on the first call. A system language change after that is
		// not picked up, because the dictionary is never rebuilt. initialized is set last, so if
		// createSpanish throws, the next call starts again with a fresh dictionary.
		if (!initialized) 
		{
			d = new Dictionary<string, string>();
			if (Application.systemLanguage == SystemLanguage.Spanish) 
			{
				createSpanish();
			}
			initialized = true;
		}
		
		// Example: with Spanish, t("Play") returns "Jugar"; with English it returns "Play"; any
		// unknown key returns itself. A null text makes ContainsKey throw ArgumentNullException.
		if (d.ContainsKey(text)) 
			return d[text];
		else 
			return text;
	}
}
