/*
 * Declares a single parameterless Action method for implementing types to carry out.
 */
using UnityEngine;

public interface IButtonAction {

	void Action();
}
