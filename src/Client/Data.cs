using System;
using System.Collections.Generic;
using System.Linq;

namespace Template.Client
{
  /// <summary>
  /// A unit node and its lessons, as the server sends them.
  /// </summary>
  [Serializable]
  public class Node {
    public int nodeId;
    public string title;
    public List<Lesson> lessons = new List<Lesson>();
  }

  [Serializable]
  public class Lesson {
    public int lessonId;
    public List<string> pages = new List<string>();
    public Game game = new Game();
  }

  /// <summary>
  /// A lesson's game: its title in a lesson, its state (the server's string) and stars in progress.
  /// </summary>
  [Serializable]
  public class Game {
    public string title;
    public string gameState;
    public float stars;
  }

  /// <summary>
  /// A player's progress through the lessons of a node.
  /// </summary>
  [Serializable]
  public class NodeProgress {
    public List<LessonProgress> lessons = new List<LessonProgress>();

    public LessonProgress ReturnLessonById(int lessonId) {
      return lessons.FirstOrDefault(lesson => lesson.lessonId == lessonId);
    }
  }

  [Serializable]
  public class LessonProgress {
    public int lessonId;
    public Game game = new Game();
  }

  [Serializable]
  public class UserAvatarSettings { }
}
