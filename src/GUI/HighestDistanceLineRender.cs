using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GUI
{
    /// <summary>
    /// Classe responsável pela renderização da tela de distancias mais longas
    /// </summary>
    public class HighestDistanceLineRender : MonoBehaviour
    {
        /// <summary>
        /// Minimum gap in Y between two lines, and also the smallest distance that gets a line at
        /// all.
        /// </summary>
        private const int MIN_SPACING = 5;
        /// <summary>
        /// Once 30 distances are accepted, further lines are refused for the life of this
        /// component.
        /// </summary>
        private const byte MAX_LINES = 30;

        public GameObject LinePrefab;

        // Lista de cores dos jogadores no ranking
        public Color[] ColorList;

        // Posição inicial de referência (x da câmera, y do jogador)
        private Vector2 initialPosition;

        // Cores que estão na lista colors, com ela que escolhemos as cores dos playes aleatóriamente
        private List<Color> colors = new List<Color>();

        // Lista de distãncias contendo as distancias em Y dos jogadores na tela
        private List<float> distances = new List<float>();

        void Start()
        {
            // Reference origin: lines sit at camera x and at the player's y plus the distance.
            this.initialPosition = new Vector2(Camera.main.transform.position.x, Player.Instance.transform.position.y);
            // The main player's own line goes first, so friends too close to it are the ones
            // rejected.
            RenderNewLine(GameManager.Instance.MainPlayerData.LongerDistance.GetValue(), LangProvider.GetText("L0044"));
        }

        // Preenche novamente a lista de cores disponíveis com as cores de ColorList
        private void ResetColors()
        {
            // Appends rather than replaces; only called when the pool is empty, so no duplicates
            // arise.
            foreach (Color color in ColorList)
            {
                this.colors.Add(color);
            }
        }

        // Pega uma nova cor, e remove da lista, evitando repetição
        private Color GetNewColor()
        {
            // After every colour has been used once, the pool refills and colours start repeating.
            if (this.colors.Count == 0)
            {
                ResetColors();
            }

            // Random.Range with ints excludes the upper bound, so the index stays inside the list.
            Color newColor = this.colors[Random.Range(0, this.colors.Count)];
            // Removes the first equal colour; duplicates in ColorList stay available for later
            // picks.
            this.colors.Remove(newColor);
            return newColor;
        }

        // Retorna true ou false baseado na distancia em Y dos jogadores, faz o mesmo cálculo caso forem > que 5 em Y, 
        // adiciona o valor a lista de distãncias.
        private bool CanInsertOnDistance(float distance)
        {
            // Example: with 12 already accepted, 14 is refused (gap 2 < 5) and 17 is accepted (gap
            // 5).
            if (this.distances.Count >= MAX_LINES || distance < MIN_SPACING)
            {
                return false;
            }

            for (int i = 0; i < this.distances.Count; i++)
            {
                if (Mathf.Abs(distance - this.distances[i]) < MIN_SPACING)
                {
                    return false;
                }
            }
            // Accepting a distance records it here, so a refused call leaves the list unchanged.
            this.distances.Add(distance);
            return true;
        }

        // Renderiza uma nova linha com base na distancia e passando o nome do jogador
        public void RenderNewLine(float distance, string userName)
        {
            // Rejected distances create nothing and consume no colour.
            if (CanInsertOnDistance(distance))
            {
                GameObject newline = Instantiate(this.LinePrefab);
                HighestDistanceLine line = newline.GetComponent<HighestDistanceLine>();
                Color newColor = GetNewColor();
                line.LineImage.color = newColor;
                line.LineText.color = newColor;
                line.LineDistance.color = newColor;
                line.LineText.text = userName;
                line.LineDistance.text = distance.ToString() + "yl";
                // worldPositionStays is true, so the position set next is in world space.
                newline.transform.SetParent(transform, true);
                // Muda a posição para se enquadrar na tela de fundo
                newline.transform.position = GetRenderPosition(distance);
                newline.SetActive(true);
            }
        }

        // Retorna a posição renderizada dos jogadores na tela de acordo com a distancia em Y que eles possuem em relação ao jogador principal
        private Vector2 GetRenderPosition(float distance)
        {
            Vector2 position = this.initialPosition;
            position.y += distance;

            return position;
        }
    }
}
