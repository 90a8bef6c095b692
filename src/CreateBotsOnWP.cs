using UnityEngine;

public class CreateBotsOnWP : MonoBehaviour
{
	public GameObject[]    cars;
	public int			   k;			//Коэффицент - каждую k-ю точку пути, будет заспавнена машина (чем больше, тем реже появляется)
	
	GameObject[] wps; 					//Создаем массив
	GameObject tg;						//Помошник (берет под 10 точкой созданный объект и занимается его настройкой)
	void Start()
	{
		wps = GameObject.FindGameObjectsWithTag("NewWP"); 				//Записываем все WP в массив
		foreach(GameObject item in wps) 								//В item пишем каждую точку с измененного массива
		{
			// Integer Random.Range excludes k, so each waypoint spawns a car with chance 1/k; k of
			// 1 or less never spawns.
			if(Random.Range(0,k) == 1)									//Выбираем число от 0 до k и проверам выпало ли 1?
			{
				// Every car prefab needs a Car component, or the next line throws.
				tg = Instantiate(cars[Random.Range(0,cars.Length)],item.transform.position+new Vector3(0,10,0), item.transform.rotation) as GameObject; //Создаем машину в позиции WP
				tg.GetComponent<Car>().current_wp = item.transform; //Присваивем перменной Car-скрипта переменную всех wp, которую проверил foreach.
			}
		}
	}

}
